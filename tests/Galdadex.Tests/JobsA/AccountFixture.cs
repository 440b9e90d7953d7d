using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using IdentityModel.Client;
using Microsoft.AspNetCore.Builder;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Customer;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.JobsA
{
    /// <summary>The servers' stand-in on a free port and the App on the phone stand-in, at the guest's welcome page.</summary>
    public sealed class AccountFixture : IDisposable
    {
        public const string Demo = "demo@galdadex.test", DemoPassword = "Demo-1234";
        public readonly WebApplication Servers;
        public readonly string Url;
        public Galdadex.Host.Host Host { get; private set; }
        readonly string _data = Folder();

        public AccountFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            Servers = Server.Start(Url);
            _phone = new Thread(() => { foreach (var work in _work.GetConsumingEnumerable()) work(); }) { IsBackground = true };
            _phone.Start();
            Run(() =>
            {
                Host = Galdadex.Host.Host.Start(() => Galdadex.Host.Host.PointAt(new App(), Url), phone: new Galdadex.Host.PhoneSettings { DataFolder = _data });
                Host.Quiet = TimeSpan.FromMilliseconds(100);
                Host.RunUntil(() => Host.VisiblePages.OfType<TabbedPage>().Any());
                Host.Settle();
            });
        }

        readonly Thread _phone;
        readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        /// <summary>Runs a test's steps on the phone's thread (its loop runs where the host was made), rethrowing their failure.</summary>
        public void Run(Action steps)
        {
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            _work.Add(() => { try { steps(); } catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); } finally { done.Set(); } });
            done.Wait();
            failure?.Throw();
        }

        public static string Folder() => Path.Combine(Path.GetTempPath(), "Galdadex.Tests." + Guid.NewGuid().ToString("N"));

        public Server Backend => Server.Of(Servers);

        public JsonObject Customer(string email) => Backend.Store.All("Customers").FirstOrDefault(c => Store.Same(c["Email"], email));

        /// <summary>Back to the guest's welcome page on its last slide (logged out, nothing pushed, no popup).</summary>
        public void Welcome()
        {
            for (var round = 0; round < 3; round++)
            {
                for (var i = 0; i < 10 && (Host.Screen().Contains("-- over the page --") || Host.Dialogs.Count > 0); i++) Host.Back();
                if (!DependencyService.Resolve<AuthenticationService>().IsLoggedIn) break;
                Host.Tab("Account");
                for (var i = 0; i < 5 && !Host.Screen().Contains("label: Log out"); i++) Host.Back();
                Host.Tap("Log out");
                Host.Tap("ok");
                Until("News | Loyalty");
                Idle();
            }
            for (var i = 0; i < 5 && !Host.VisiblePages.OfType<TabbedPage>().Any(); i++) Host.Back();
            Host.Tab("Home");
            for (var i = 0; i < 10 && Host.VisiblePage.GetType().Name != "WelcomePage"; i++) Host.Back();
            Host.RunUntil(() => Host.Screen().Contains("●") || Host.Screen().Contains("Sign up"));
            try { Type(1, "3"); } catch (ArgumentException e) { throw new InvalidOperationException(string.Join(",", Host.VisiblePages.Select(p => p.GetType().Name)) + "\n" + Host.Screen(), e); }
        }

        /// <summary>Signs in through the login page (Remember me as it is).</summary>
        public void LogIn(string email, string password)
        {
            Welcome();
            Host.Tap("Log in");
            Type(4, password);
            Type(2, email);
            Host.Tap("Log in");
            Until("| Account");
        }

        /// <summary>Drops a sign-up or reset left waiting for its mail, which the next welcome page would resume.</summary>
        public void Forget()
        {
            var customers = DependencyService.Resolve<CustomerService>();
            var done = System.Threading.Tasks.Task.WhenAll(customers.AddTemporaryRegistrationEmail(null), customers.AddTemporaryResetPasswordEmail(null));
            Host.RunUntil(() => done.IsCompleted);
        }

        /// <summary>Types into view N of the screen as it is now (numbers are the last screen's).</summary>
        public void Type(int number, string text)
        {
            Host.Screen();
            Host.Type(number, text);
        }

        public void Tap(int number)
        {
            Host.Screen();
            Host.Tap(number);
        }

        /// <summary>Runs the phone until no loading popup is up.</summary>
        public void Idle()
        {
            Host.RunUntil(() => !Host.Screen().Contains("busy..."));
            Host.Settle();
        }

        /// <summary>Runs the phone until the screen shows <paramref name="text"/>, and returns the screen.</summary>
        public string Until(string text)
        {
            Host.RunUntil(() => Host.Screen().Contains(text));
            return Host.Screen();
        }

        /// <summary>Opens the link of the last mail to <paramref name="to"/>, as the diner does from the mail.</summary>
        public void OpenMail(string to)
        {
            using var http = new HttpClient();
            Assert.True(Backend.Outbox.Any(m => m.To == to), "No mail to " + to + ". Screen:\n" + Host.Screen());
            Assert.Equal(HttpStatusCode.OK, http.GetAsync(Backend.Outbox.Last(m => m.To == to).Link).Result.StatusCode);
        }

        public TokenResponse Token(string email, string password)
        {
            using var http = new HttpClient();
            return http.RequestPasswordTokenAsync(new PasswordTokenRequest
            {
                Address = Url + "/auth/connect/token", ClientId = "galdadex.app", ClientSecret = "app-secret", UserName = email, Password = password,
            }).Result;
        }

        /// <summary>The start command in its own process against these servers: the commands on stdin, the screens it prints.</summary>
        public string Phone(string data, params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Galdadex.Host.dll")}\" --no-backend --backend {Url} --data \"{data}\"")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            using var phone = Process.Start(info);
            var error = phone.StandardError.ReadToEndAsync();
            foreach (var command in commands) phone.StandardInput.WriteLine(command);
            phone.StandardInput.WriteLine("quit");
            var output = phone.StandardOutput.ReadToEnd();
            Assert.True(phone.WaitForExit(60000));
            return output;
        }

        public void Dispose()
        {
            Run(() => { try { Welcome(); } finally { Host.Dispose(); } });
            _work.CompleteAdding();
            Server.Stop(Servers);
            try { Directory.Delete(_data, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("JobsA")]
    public class AccountCollection : ICollectionFixture<AccountFixture> { }
}
