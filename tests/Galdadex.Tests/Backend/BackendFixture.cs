using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Galdadex.Backend;
using IdentityModel.Client;
using Microsoft.AspNetCore.Builder;

namespace Galdadex.Tests.Backend
{
    /// <summary>A fresh backend stand-in per test, on a free 127.0.0.1 port, and the calls the app makes to it.</summary>
    public abstract class BackendFixture : IDisposable
    {
        protected const string Brand = "b7a4d000-0000-4000-8000-000000000001";
        protected const string Demo = "demo@galdadex.test";
        protected const string DemoPassword = "Demo-1234";
        protected readonly WebApplication App;
        protected readonly string Url;
        protected readonly HttpClient Http = new HttpClient();

        protected BackendFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}";
            App = Server.Start(Url);
        }

        public void Dispose()
        {
            Http.Dispose();
            Server.Stop(App);
        }

        protected Task<TokenResponse> Password(string user, string password) =>
            Http.RequestPasswordTokenAsync(new PasswordTokenRequest
            {
                Address = Url + "/auth/connect/token", ClientId = "galdadex.app", ClientSecret = "app-secret", UserName = user, Password = password,
            });

        protected async Task<string> Guest() =>
            (await Http.RequestClientCredentialsTokenAsync(new ClientCredentialsTokenRequest
            {
                Address = Url + "/auth/connect/token", ClientId = "galdadex.guest", ClientSecret = "guest-secret",
            })).AccessToken;

        protected async Task<(HttpStatusCode Status, JsonNode Body, HttpResponseMessage Response)> Call(HttpMethod method, string path, string token, string body = null)
        {
            var request = new HttpRequestMessage(method, Url + path);
            if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            if (method != HttpMethod.Get) request.Content = new StringContent(body ?? "null", Encoding.UTF8, "application/json");
            var response = await Http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            return (response.StatusCode, string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text), response);
        }
    }
}
