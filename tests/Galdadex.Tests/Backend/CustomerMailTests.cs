using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Galdadex.Backend;
using Xunit;

namespace Galdadex.Tests.Backend
{
    public class CustomerMailTests : BackendFixture
    {
        [Fact]
        public async Task Sign_up_waits_for_the_mailed_link_before_checkPin_and_register()
        {
            var guest = await Guest();
            const string email = "new%40galdadex.test";
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Post, $"/core/api/v1/customer/preregister/{Brand}?email=demo%40galdadex.test&language=en-US&clientId=galdadex.app", guest)).Status);
            Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Post, $"/core/api/v1/customer/preregister/{Brand}?email={email}&language=en-US&clientId=galdadex.app", guest)).Status);
            var checkPin = $"/core/api/v1/customer/checkPin/{Brand}?email={email}&clientId=galdadex.app";
            Assert.False((bool)(await Call(HttpMethod.Post, checkPin, guest)).Body["Value"]);

            var register = $"/core/api/v1/customer/register/{Brand}?language=en-US&clientId=galdadex.app";
            var body = "{\"Email\":\"new@galdadex.test\",\"Password\":\"Secret-99\",\"FirstName\":\"Nora\",\"LastName\":\"New\",\"Sex\":1,\"ConsentProgram\":true}";
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Post, register, guest, body)).Status);

            var mail = Server.Of(App).Outbox.Last(m => m.To == "new@galdadex.test");
            Assert.Equal(HttpStatusCode.OK, (await Http.GetAsync(mail.Link)).StatusCode);
            Assert.True((bool)(await Call(HttpMethod.Post, checkPin, guest)).Body["Value"]);

            Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Post, register, guest, body)).Status);
            var login = await Password("new@galdadex.test", "Secret-99");
            Assert.False(login.IsError);
            var customer = (await Call(HttpMethod.Get, $"/core/api/v1/customer/checkServices/{Brand}?password=Secret-99", login.AccessToken)).Body;
            Assert.Equal("Nora", (string)customer["FirstName"]);
            Assert.True((bool)customer["CustomerBrands"][0]["ConsentProgram"]);
        }

        [Fact]
        public async Task Password_reset_needs_the_confirmed_mail()
        {
            var guest = await Guest();
            Assert.Equal(HttpStatusCode.NotFound, (await Call(HttpMethod.Post, "/core/api/v1/customer/getPin?language=en-US&clientId=galdadex.app&email=nobody%40galdadex.test", guest)).Status);
            await Call(HttpMethod.Post, "/core/api/v1/customer/getPin?language=en-US&clientId=galdadex.app&email=demo%40galdadex.test", guest);
            var reset = $"/core/api/v1/customer/resetPassword/{Brand}?clientId=galdadex.app&email=demo%40galdadex.test&newPassword=Changed-1";
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Put, reset, guest)).Status);

            await Http.GetAsync(Server.Of(App).Outbox.Last().Link);
            Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Put, reset, guest)).Status);
            Assert.Equal("invalid_username_or_password", (await Password(Demo, DemoPassword)).ErrorDescription);
            Assert.False((await Password(Demo, "Changed-1")).IsError);
        }
    }
}
