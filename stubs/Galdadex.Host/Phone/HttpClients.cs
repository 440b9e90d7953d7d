// Stands in for the platform HTTP stack behind JalsaLio.NativeServices.IHttpClientService: a new HttpClient
// with the given timeout that checks the servers' certificates unless told to ignore them.
using System;
using System.Net.Http;
using JalsaLio.NativeServices;

namespace Galdadex.Host
{
    public sealed class HttpClients : IHttpClientService
    {
        public HttpClient GetHttpClient(bool ignoreSslValidation, TimeSpan timeout)
        {
            var handler = new HttpClientHandler();
            if (ignoreSslValidation) handler.ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator;
            return new HttpClient(handler) { Timeout = timeout };
        }
    }
}
