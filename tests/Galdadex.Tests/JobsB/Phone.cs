using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Galdadex.Backend;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;

namespace Galdadex.Tests.JobsB
{
    // The App's container is built once per process (Autofac), so one App and one servers' stand-in serve every
    // test: each test gets a fresh phone (host, data folder) that starts that App again, as a guest or signed in.
    static class Phone
    {
        static WebApplication _servers;
        static App _app;
        public static string Url { get; private set; }
        public static Server Servers => Server.Of(_servers);

        public static Galdadex.Host.Host Start(bool signedIn)
        {
            if (_servers == null)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
                listener.Stop();
                _servers = Server.Start(Url);
            }
            else if (DependencyService.Resolve<AuthenticationService>().IsLoggedIn)
                Task.Run(() => DependencyService.Resolve<AuthenticationService>().UserLogout()).GetAwaiter().GetResult();
            var data = Path.Combine(Path.GetTempPath(), "Galdadex.Tests.JobsB." + Guid.NewGuid().ToString("N"));
            var host = Galdadex.Host.Host.Start(() =>
            {
                if (_app == null) _app = (App)Galdadex.Host.Host.PointAt(new App(), Url);
                else
                {
                    Application.Current = _app;
                    while (_app.NavigationProxy.ModalStack.Count > 0) _app.NavigationProxy.PopModalAsync(false);
                }
                return _app;
            }, phone: new Galdadex.Host.PhoneSettings { DataFolder = data });
            host.RunUntil(() => host.VisiblePages.OfType<TabbedPage>().Any());
            if (signedIn)
            {
                host.Run(DependencyService.Resolve<AuthenticationService>().UserLogin("demo@galdadex.test", "Demo-1234", false));
                host.Settle();
                host.Run(DependencyService.Resolve<INavigationService>().CloseModalAsync());
                host.RunUntil(() => host.VisiblePages.OfType<TabbedPage>().Any(t => t.Children.Count == 5));
            }
            host.Settle();
            return host;
        }

        /// <summary>Runs until the screen shows the text (work the app started without awaiting, e.g. behind a loading popup).</summary>
        public static string Until(this Galdadex.Host.Host host, string text)
        {
            host.RunUntil(() => host.Screen().Contains(text), TimeSpan.FromSeconds(10));
            host.Settle();
            return host.Screen();
        }
    }
}
