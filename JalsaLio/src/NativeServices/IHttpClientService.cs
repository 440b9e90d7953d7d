using System;
using System.Net.Http;

namespace JalsaLio.NativeServices
{
    /// <summary>
    /// The platform's HTTP stack.
    /// </summary>
    public interface IHttpClientService
    {
        HttpClient GetHttpClient(bool ignoreSslValidation, TimeSpan timeout);
    }
}
