/*
 * Starts the whole App in the test process, pointed at a Server started on a local port. The test
 * checks the first screen reported at start. It then drives the App until the guest tabs appear
 * and walks one path through the Restaurants tab and back.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Galdadex.Backend;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.Host
{
    // The program's start through the phone stand-in, against the servers' stand-in on a free port.
    public class AppStartTests
    {
        [Fact]
        public void StartsOnTheLoadingPageThenShowsTheGuestTabsWithTheServersTexts()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped at once so
            // Server.Start can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            var servers = Server.Start(url);
            var data = Path.Combine(Path.GetTempPath(), "Galdadex.Tests." + Guid.NewGuid().ToString("N"));
            try
            {
                string first = null;
                // The screen is captured inside the started callback, so first holds what the App
                // showed when the host came up, before any later page.
                using var host = Galdadex.Host.Host.Start(() => Galdadex.Host.Host.PointAt(new App(), url),
                    phone: new Galdadex.Host.PhoneSettings { DataFolder = data }, started: h => first = h.Screen());
                Assert.StartsWith("== LoadingPage ==", first);

                // RunUntil keeps the App running until a TabbedPage is among the visible pages.
                // Settle follows before the screen text is read.
                host.RunUntil(() => host.VisiblePages.OfType<TabbedPage>().Any());
                host.Settle();
                var screen = host.Screen();
                // The brackets mark the selected tab, so this also checks that Home is selected.
                Assert.Contains("tabs: [Home] | Restaurants | News | Loyalty", screen);
                Assert.Contains("label: Welcome to Galdadex", screen);

                host.Tab("Restaurants");
                host.Tap("Near me");
                Assert.Contains("entry: Milano", host.Screen());
                host.Tap("Galdadex Duomo");
                Assert.Equal("Galdadex Duomo", host.VisiblePage.Title);
                host.Back();
                Assert.Equal("Restaurants", host.VisiblePage.Title);
            }
            finally
            {
                // This runs even when an assertion fails. Directory.Delete with true removes the
                // data folder handed to PhoneSettings, together with its contents.
                Server.Stop(servers);
                Directory.Delete(data, true);
            }
        }
    }
}
