using System;
using System.Net.Http;

namespace JalsaLio.Common
{
    public class ServiceException : Exception
    {
        internal ServiceException(string message, string content, int code, HttpResponseMessage httpResponseMessage)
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
