using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;
using Xunit;

namespace Galdadex.Tests.Backend
{
    public class AuthTests : BackendFixture
    {
        static string Claim(string token, string type) =>
            new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.FirstOrDefault(c => c.Type == type)?.Value;

        [Fact]
        public async Task Discovery_passes_the_default_policy_and_the_grants_give_guest_user_and_refreshed_tokens()
        {
            var discovery = await Http.GetDiscoveryDocumentAsync(Url + "/auth/.well-known/openid-configuration");
            Assert.False(discovery.IsError, discovery.Error);
            Assert.Equal(Url + "/auth/connect/token", discovery.TokenEndpoint);

            var guest = await Guest();
            Assert.Equal("galdadex.guest", Claim(guest, "client_id"));
            Assert.Null(Claim(guest, "customer_id"));
            Assert.Equal(HttpStatusCode.Forbidden, (await Call(HttpMethod.Get, "/core/api/v1/customer/forCustomer", guest)).Status);

            var user = await Password(Demo, DemoPassword);
            Assert.False(user.IsError);
            Assert.True(user.ExpiresIn > 600);
            Assert.Equal("c0570000-0000-4000-8000-000000000001", Claim(user.AccessToken, "customer_id"));
            Assert.Equal(Demo, (string)(await Call(HttpMethod.Get, "/core/api/v1/customer/forCustomer", user.AccessToken)).Body["Email"]);

            var refreshRequest = new RefreshTokenRequest { Address = discovery.TokenEndpoint, ClientId = "galdadex.app", ClientSecret = "app-secret", RefreshToken = user.RefreshToken };
            var refreshed = await Http.RequestRefreshTokenAsync(refreshRequest);
            Assert.Equal("c0570000-0000-4000-8000-000000000001", Claim(refreshed.AccessToken, "customer_id"));
            Assert.True((await Http.RequestRefreshTokenAsync(refreshRequest)).IsError);

            var anonymous = await Call(HttpMethod.Get, "/config/api/v1/configuration/byapplicationid/1", user.AccessToken + "x");
            Assert.Equal(HttpStatusCode.Unauthorized, anonymous.Status);
            Assert.Equal("Unauthorized", (string)anonymous.Body["Message"]);
        }

        [Fact]
        public async Task Login_errors_are_the_descriptions_the_login_page_compares()
        {
            Assert.Equal("invalid_username_or_password", (await Password("nobody@galdadex.test", DemoPassword)).ErrorDescription);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Http.RequestPasswordTokenAsync(new PasswordTokenRequest
            {
                Address = Url + "/auth/connect/token", ClientId = "galdadex.app", ClientSecret = "wrong", UserName = Demo, Password = DemoPassword,
            })).HttpStatusCode);

            for (var i = 1; i < Galdadex.Backend.Auth.MaxFailedLogins; i++)
                Assert.Equal("invalid_username_or_password", (await Password(Demo, "wrong")).ErrorDescription);
            Assert.Equal("wrong_password_exceeded", (await Password(Demo, "wrong")).ErrorDescription);
            Assert.Equal("wrong_password_exceeded", (await Password(Demo, DemoPassword)).ErrorDescription);

            var customer = Galdadex.Backend.Server.Of(App).Store.Find("Customers", "Email", Demo);
            customer["_FailedLogins"] = 0;
            customer["_PasswordExpired"] = true;
            Assert.Equal("password_expired", (await Password(Demo, DemoPassword)).ErrorDescription);
        }
    }
}
