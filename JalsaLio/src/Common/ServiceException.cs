/*
 * Carries the outcome of a failed backend call: the resolved message, raw response body, server
 * error code (0 when absent) and the response itself.
 */
using System;
using System.Net.Http;

namespace JalsaLio.Common
{
    public class ServiceException : Exception
    {
        internal ServiceException(string message, string content = null, int code = 0, HttpResponseMessage httpResponseMessage = null)
            : base(message)
        {
            HttpContent = content;
            Code = code;
            HttpResponseMessage = httpResponseMessage;
        }

        public string HttpContent { get; }

        public HttpResponseMessage HttpResponseMessage { get; }

        public int Code { get; }
    }
}
