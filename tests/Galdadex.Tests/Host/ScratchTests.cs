using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Galdadex.Backend;
using JalsaLio.Common;
using JalsaLio.Services.Account;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;
namespace Galdadex.Tests.Host
{
    public class ScratchTests
    {
        readonly ITestOutputHelper _o; public ScratchTests(ITestOutputHelper o) => _o = o;
        class A : Application
        {
            public A(string url)
            {
                DependencyContainer.RegisterBaseServices();
                DependencyContainer.RegisterInstance<Endpoints>(new Endpoints { AuthenticationService = url + "/auth", CoreService = url + "/core", ConfigService = url + "/config", PaymentService = url + "/payment", NotificationService = url + "/notification", DocumentService = url + "/document", LoyaltyService = url + "/loyalty", CouponingService = url + "/couponing" });
                DependencyContainer.RegisterInstance<Options>(new Options { ApplicationId = 1, ConfigPrefix = "GDX_", GuestClientId = "galdadex.guest", GuestClientSecret = "guest-secret", GuestGrantType = "client_credentials", UserClientId = "galdadex.app", UserClientSecret = "app-secret", UserGrantType = "password" });
                DependencyContainer.Build();
                MainPage = new ContentPage { Title = "x" };
            }
        }
        [Fact]
        public void Scratch()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0); listener.Start(); var port = ((IPEndPoint)listener.LocalEndpoint).Port; listener.Stop();
            var url = $"http://127.0.0.1:{port}";
            var servers = Server.Start(url);
            try
            {
                var data = Path.Combine(Path.GetTempPath(), "gdx-scratch-" + Guid.NewGuid());
                using var host = Galdadex.Host.Host.Start(() => new A(url), phone: new Galdadex.Host.PhoneSettings { DataFolder = data });
                var session = DependencyService.Resolve<Session>();
                host.Run(session.Init());
                _o.WriteLine(session.GetLabel("TAB_WELCOME") + " / " + session.GetConfigString("BRAND_ID") + " " + session.HavePrepaid);
                host.Run(DependencyService.Resolve<AccountService>().Init());
                host.Wait(1);
                _o.WriteLine(host.Screen());
            }
            finally { Server.Stop(servers); }
        }
    }
}
