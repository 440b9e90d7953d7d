using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Galdadex.Backend;
using JalsaLio.Services.Authentication;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace Galdadex.Tests.JobsB
{
    public class ExploreB
    {
        readonly ITestOutputHelper _o; public ExploreB(ITestOutputHelper o) => _o = o;
        [Fact]
        public void Run()
        {
            if (Environment.GetEnvironmentVariable("GDX_CMDS") == null) return;
            var listener = new TcpListener(IPAddress.Loopback, 0); listener.Start(); var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}"; listener.Stop();
            var servers = Server.Start(url);
            var data = Path.Combine(Path.GetTempPath(), "gdxB-" + Guid.NewGuid().ToString("N"));
            try
            {
                using var host = Galdadex.Host.Host.Start(() => Galdadex.Host.Host.PointAt(new App(), url), phone: new Galdadex.Host.PhoneSettings { DataFolder = data });
                host.RunUntil(() => host.VisiblePages.OfType<TabbedPage>().Any());
                if (Environment.GetEnvironmentVariable("GDX_LOGIN") != null)
                {
                    host.Run(DependencyService.Resolve<AuthenticationService>().UserLogin("demo@galdadex.test", "Demo-1234", true));
                    host.Settle();
                    host.Run(DependencyService.Resolve<JalsaLio.Services.INavigationService>().CloseModalAsync());
                    host.RunUntil(() => host.VisiblePages.OfType<TabbedPage>().Any(t => t.Children.Count == 5));
                }
                _o.WriteLine(host.Screen());
                foreach (var cmd in Environment.GetEnvironmentVariable("GDX_CMDS").Split(';'))
                {
                    _o.WriteLine("> " + cmd);
                    try { host.Command(cmd); } catch (Exception e) { _o.WriteLine("! " + e.Message); }
                    _o.WriteLine(host.Screen());
                }
            }
            finally { Server.Stop(servers); }
        }
    }
}
