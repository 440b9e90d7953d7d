using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using Galdadex.Backend;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.JobsC
{
    /// <summary>
    /// The servers' stand-in on a free port and the App on the phone stand-in, the demo diner signed in (sign-in is
    /// job A's). The phone runs on one thread of its own: tests hand it their steps through <see cref="On"/>.
    /// </summary>
    public sealed class TakeAwayFixture : IDisposable
    {
        public const string Duomo = "5703e000-0000-4000-8000-000000000001";
        public readonly WebApplication Servers;
        public Galdadex.Host.Host Host { get; private set; }
        readonly string _data = Path.Combine(Path.GetTempPath(), "Galdadex.Tests." + Guid.NewGuid().ToString("N"));
        readonly BlockingCollection<Action> _steps = new BlockingCollection<Action>();
        readonly Thread _phone;

        public TakeAwayFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            Servers = Server.Start(url);
            // the Duomo takes orders all day, so the tests don't depend on the hour they run at
            var plan = Server.Of(Servers).Store.Find("Stores", "StoreId", Duomo)["_TakeAwaySlots"];
            plan["FromTime"] = "00:00:00";
            plan["ToTime"] = "1.00:00:00";
            _phone = new Thread(() => { foreach (var step in _steps.GetConsumingEnumerable()) step(); }) { IsBackground = true };
            _phone.Start();
            On(() =>
            {
                Host = Galdadex.Host.Host.Start(() => Galdadex.Host.Host.PointAt(new App(), url), phone: new Galdadex.Host.PhoneSettings { DataFolder = _data });
                Host.RunUntil(() => Host.VisiblePages.OfType<TabbedPage>().Any());
                Host.Run(DependencyService.Resolve<AuthenticationService>().UserLogin("demo@galdadex.test", "Demo-1234", false));
                Host.Run(DependencyService.Resolve<INavigationService>().CloseModalAsync());
                Host.Settle();
            });
        }

        /// <summary>Runs the steps on the phone's thread and waits for them.</summary>
        public void On(Action steps)
        {
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            _steps.Add(() =>
            {
                try { steps(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            });
            done.Wait();
            failure?.Throw();
        }

        /// <summary>Back to Home's tab with nothing pushed.</summary>
        public void Home()
        {
            for (var i = 0; i < 10 && (Host.VisiblePages.Count > 2 || Host.Screen().Contains("-- over the page --")); i++) Host.Back();
            Host.Tab("Home");
        }

        /// <summary>A finger on a map pin (the phone stand-in shows no pins yet).</summary>
        public static void TapPin(Galdadex.Host.Host host, string label)
        {
            var pin = host.VisiblePage.LogicalChildren.Concat(host.VisiblePage.Descendants()).OfType<Xamarin.Forms.Maps.Map>().SelectMany(m => m.Pins).First(p => p.Label == label);
            pin.SendMarkerClick();
            host.Settle();
        }

        public void Dispose()
        {
            if (Host != null) On(() => Host.Dispose());
            _steps.CompleteAdding();
            Server.Stop(Servers);
            try { Directory.Delete(_data, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("JobsC")]
    public class TakeAwayCollection : ICollectionFixture<TakeAwayFixture> { }
}
