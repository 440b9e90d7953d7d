using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Galdadex.Backend;
using IdentityModel.Client;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;

namespace Galdadex.Tests.JobsD
{
    /// <summary>
    /// The phone with the app signed in as the demo diner, against the servers' stand-in, shared by the table-bill tests
    /// (the app's container is built once a process). Each test opens a bill of its own.
    /// </summary>
    public sealed class TablePhone
    {
        public const string Ali = "c0570000-0000-4000-8000-000000000002", Demo = "c0570000-0000-4000-8000-000000000001";
        static readonly Lazy<TablePhone> Shared = new Lazy<TablePhone>(() => new TablePhone());
        static int _bills;
        public readonly WebApplication App;
        public readonly string Url;
        public readonly Galdadex.Host.Host Host;
        readonly HttpClient _http = new HttpClient();

        TablePhone()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            App = Server.Start(Url);
            // the payment poll: 3 checks a second apart
            foreach (var config in Server.Of(App).Store.All("Applications").SelectMany(a => ((JsonArray)a["Configurations"]).OfType<JsonObject>()))
                if (Store.Same(config["ConfigurationId"], "PAYMENT_CHECK_DELAY")) config["Value"] = "1";
                else if (Store.Same(config["ConfigurationId"], "PAYMENT_CHECK_RETRIES")) config["Value"] = "3";
            var data = Path.Combine(Path.GetTempPath(), "Galdadex.Tests.JobsD." + Guid.NewGuid().ToString("N"));
            Host = Galdadex.Host.Host.Start(() => Galdadex.Host.Host.PointAt(new App(), Url), phone: new Galdadex.Host.PhoneSettings { DataFolder = data });
            Host.RunUntil(() => Host.VisiblePages.OfType<TabbedPage>().Any());
            // signing in is job A's: done through the app's own service
            Host.Run(DependencyService.Resolve<AuthenticationService>().UserLogin("demo@galdadex.test", "Demo-1234", true));
            Host.Run(DependencyService.Resolve<INavigationService>().CloseModalAsync());
            Host.RunUntil(() => Host.Screen().Contains("Pay the bill"));
        }

        public Store Store => Server.Of(App).Store;

        /// <summary>The phone on its home page, its loop on this thread.</summary>
        public static TablePhone Home()
        {
            var phone = Shared.Value;
            SynchronizationContext.SetSynchronizationContext(phone.Host.Loop);
            // what the last test started ends first (the scan page waits 5 s before it reads again)
            phone.Host.RunUntil(() => phone.Host.Loop.Idle, TimeSpan.FromSeconds(20));
            while (phone.Host.Dialogs.Count > 0) phone.Host.Answer("cancel");
            while (Syncfusion.XForms.PopupLayout.SfPopupLayout.OpenPopups.Any()) phone.Host.Back();
            phone.Host.Run(DependencyService.Resolve<INavigationService>().NavigateBackToFirstAsync());
            phone.Host.Tab("Home");
            phone.Host.Settle();
            return phone;
        }

        /// <summary>A new open bill like the seed's (Ali joined, Margherita and Cola his); returns its QR code.</summary>
        public (string Qr, JsonObject Bill) NewBill(params string[] joined)
        {
            lock (Store.Lock)
            {
                var n = Interlocked.Increment(ref _bills);
                var bill = (JsonObject)Store.Find("Transactions", "TransactionId", "7a000000-0000-4000-8000-000000000001").DeepClone();
                var id = Guid.NewGuid().ToString();
                bill["TransactionId"] = id;
                bill["Pin"] = (5000 + n).ToString();
                bill["_QrCode"] = $"https://galdadex.test/table/ST01/{20 + n}?k=d{n}";
                bill["_Joined"] = new JsonArray(new[] { Ali }.Concat(joined).Select(j => (JsonNode)j).ToArray());
                foreach (var item in ((JsonArray)bill["Items"]).OfType<JsonObject>())
                {
                    item["ItemId"] = Guid.NewGuid().ToString();
                    item["TransactionId"] = id;
                }
                Store["Transactions"].Add(bill);
                return (Store.Str(bill["_QrCode"]), bill);
            }
        }

        public JsonObject Item(JsonObject bill, string description) =>
            ((JsonArray)bill["Items"]).OfType<JsonObject>().First(i => Store.Same(i["Description"], description));

        /// <summary>Another diner's phone: Ali's call to the payment service.</summary>
        public void AliPosts(string path)
        {
            var token = _http.RequestPasswordTokenAsync(new PasswordTokenRequest
            {
                Address = Url + "/auth/connect/token", ClientId = "galdadex.app", ClientSecret = "app-secret", UserName = "ali@galdadex.test", Password = "Ali-1234",
            }).GetAwaiter().GetResult().AccessToken;
            var request = new HttpRequestMessage(HttpMethod.Post, Url + "/payment/api/v1/" + path) { Content = new StringContent("null", System.Text.Encoding.UTF8, "application/json") };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            _http.SendAsync(request).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }

        /// <summary>Home → Pay the bill → scan → Join: the bill page of a new bill.</summary>
        public JsonObject Joined(params string[] joined)
        {
            var (qr, bill) = NewBill(joined);
            Host.Tap("Pay the bill");
            Host.Scan(qr);
            Host.RunUntil(() => Host.Screen().Contains("button: Join") && !Busy);
            Host.Tap("Join");
            Host.RunUntil(() => Host.Screen().Contains("Pay all") && !Busy && !Host.VisiblePage.Navigation.NavigationStack.Any(p => p is Galdadex.Pages.Payments.JoinTransactionPage));
            return bill;
        }

        public bool Busy => Host.Screen().Contains("busy...");

        public void Settled() => Host.RunUntil(() => !Busy);

        /// <summary>The marks shown beside a line of the bill: round_checkbox2 (free), checkmark2 (mine), star (another's).</summary>
        public string Marks(string description)
        {
            var label = Host.Items.First(i => i.Text == "label: " + description).Element;
            var cell = label;
            while (!(cell is Grid { StyleId: "CellGrid" })) cell = cell.Parent;
            return string.Join(",", ((Grid)cell).Children.OfType<Image>().Where(i => i.IsVisible).Select(i => Path.GetFileNameWithoutExtension(((FileImageSource)i.Source).File)));
        }
    }
}
