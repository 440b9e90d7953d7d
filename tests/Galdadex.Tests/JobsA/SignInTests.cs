/*
 * Account flows tested against the fixture's backend and its hosted app, each test's steps wrapped
 * in _f.Run. Some tests drive the shared host directly with Tap, Type and Until. Others script a
 * separate phone with command strings through _f.Phone, on a temporary data folder that also
 * stands for the phone's stored state across restarts. Tests that change shared backend data
 * (Ali's password, Ali's account, the API level) put it back before they end, so later tests in
 * the JobsA collection meet the same data.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Galdadex.Backend;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Authentication.Entities;
using Xunit;

namespace Galdadex.Tests.JobsA
{
    // The tutorial, sign-in, sign-up, password recovery, log out, delete, forced update.
    [Collection("JobsA")]
    public class SignInTests
    {
        /// <summary>
        /// xUnit passes the fixture in through the JobsA collection, so every test here shares one
        /// host and one backend.
        /// </summary>
        readonly AccountFixture _f;
        Galdadex.Host.Host _host => _f.Host;

        public SignInTests(AccountFixture f) { _f = f; }

        // the start command begins a flow that waits for the mail and quits; started again it shows the PIN page, and with the link opened, the next page
        void ResumesAfterARestart(string email, string next, params string[] begin)
        {
            // A fresh folder per call; the finally deletes it even when an assertion fails, so no
            // stored state reaches the next phone.
            var data = AccountFixture.Folder();
            try
            {
                _f.Phone(data, begin);
                // Running again on the same folder acts as a restart: before the link is opened
                // the flow must resume on the waiting page.
                Assert.Contains("label: Waiting for your confirmation", _f.Phone(data, "wait 1"));
                _f.OpenMail(email);
                // Once the mail's link is opened, a third start on the same folder must move on to
                // the page after the PIN.
                Assert.Contains(next, _f.Phone(data, "wait 1"));
            }
            finally { Directory.Delete(data, true); }
        }

        [Fact]
        public void Signs_in_from_the_tutorial_and_registers_the_push_token()
        {
            _f.Run(() =>
            {
                _f.LogIn(AccountFixture.Demo, AccountFixture.DemoPassword);

                // Until waits for the label 1240; the assertion then checks the signed-in bar of
                // five tabs with Home selected.
                Assert.Contains("tabs: [Home] | Restaurants | News | Card | Account", _f.Until("label: 1240"));
                // The customer's stored devices must hold one with MobileType 1 and a non-empty
                // Token, which shows the push token was registered.
                var devices = (JsonArray)_f.Customer(AccountFixture.Demo)["_Devices"];
                Assert.Contains(devices, d => (int)d["MobileType"] == 1 && !string.IsNullOrEmpty((string)d["Token"]));
            });
        }

        [Fact]
        public void A_stored_login_survives_a_restart_of_the_app()
        {
            _f.Run(() =>
            {
                var data = AccountFixture.Folder();
                try
                {
                    // The first run signs in with Remember me left as it starts.
                    var first = _f.Phone(data, "type 1 3", "tap Log in", "type 4 Demo-1234", "type 2 demo@galdadex.test", "tap Log in", "wait 1");
                    Assert.Contains("tabs: [Home] | Restaurants | News | Card | Account", first);

                    // The second run on the same folder types no credentials, so Log out on the
                    // Account tab shows the login was restored from the folder.
                    var again = _f.Phone(data, "wait 1", "tab Account");
                    Assert.Contains("tabs: Home | Restaurants | News | Card | [Account]", again);
                    Assert.Contains("label: Log out", again);

                    // Remember me off: the next start is the guest's
                    Directory.Delete(data, true);
                    _f.Phone(data, "type 1 3", "tap Log in", "tap Remember me", "type 4 Demo-1234", "type 2 demo@galdadex.test", "tap Log in", "wait 1");
                    // The restart shows the four guest tabs ending in Loyalty instead of Card and
                    // Account.
                    Assert.Contains("tabs: [Home] | Restaurants | News | Loyalty", _f.Phone(data, "wait 1"));
                }
                finally { Directory.Delete(data, true); }
            });
        }

        [Fact]
        public void Signs_up_with_the_mailed_link_then_is_logged_in()
        {
            _f.Run(() =>
            {
                _f.Welcome();
                _host.Tap("Sign up");
                _f.Type(3, "nora@galdadex.test");
                _host.Tap("Continue");
                _f.Idle();
                // Before the mailed link is opened, the backend holds no customer for the address.
                Assert.Null(_f.Customer("nora@galdadex.test"));

                _f.OpenMail("nora@galdadex.test");
                _f.Until("label: Almost done");
                // bottom up, so the numbers above stay where they are
                foreach (var consent in new[] { 24, 22, 20, 17 }) _f.Tap(consent);
                // Fields are typed by item number from the bottom up, like the consents, so
                // earlier taps and typing don't shift the numbers still to be used.
                _f.Type(14, "Secret-99");
                _f.Type(11, "Secret-99");
                _f.Type(9, "20121");
                _f.Type(7, "1990-05-04");
                _f.Type(5, "New");
                _f.Type(3, "Nora");
                _host.Tap("Sign up");

                // "| Account" only appears in the signed-in tab bar, so Until waits for the
                // finished sign-up.
                Assert.Contains("label: Registration completed.", _f.Until("| Account"));
                var nora = _f.Customer("nora@galdadex.test");
                Assert.Equal("Nora", (string)nora["FirstName"]);
                // Substring(0, 10) compares only the date part of BornDate, e.g.
                // "1990-05-04T00:00:00" gives "1990-05-04".
                Assert.Equal("1990-05-04", ((string)nora["BornDate"]).Substring(0, 10));
                // A token request with the new password must succeed, which shows the password was
                // stored.
                Assert.False(_f.Token("nora@galdadex.test", "Secret-99").IsError);

                // A second address is used because nora's account exists now.
                ResumesAfterARestart("vera@galdadex.test", "label: Almost done", "type 1 3", "tap Sign up", "type 3 vera@galdadex.test", "tap Continue", "wait 1");
            });
        }

        [Fact]
        public void Recovers_the_password_with_the_mailed_link()
        {
            _f.Run(() =>
            {
                _f.Welcome();
                _host.Tap("Log in");
                _host.Tap("Forgot your password?");
                _f.Type(3, "ali@galdadex.test");
                _host.Tap("Send");
                _f.Idle();
                // Counts the mails already sent, so the assertion below checks that "Send again"
                // adds exactly one more.
                var mails = _f.Backend.Outbox.Count(m => m.To == "ali@galdadex.test");
                _host.Tap("Send again");
                Assert.Contains("label: We sent you an e-mail.", _f.Until("We sent you"));
                _host.Tap("We sent you an e-mail.");
                Assert.Equal(mails + 1, _f.Backend.Outbox.Count(m => m.To == "ali@galdadex.test"));
                _f.OpenMail("ali@galdadex.test");
                _f.Until("label: Choose your new password.");
                _f.Type(6, "Fresh-777");
                _f.Type(3, "Fresh-777");
                _host.Tap("Save password");

                Assert.Contains("label: Your password has been changed.", _f.Until("changed"));
                // After the change the app must go back to the WelcomePage.
                _host.RunUntil(() => _host.VisiblePage.GetType().Name == "WelcomePage");
                Assert.False(_f.Token("ali@galdadex.test", "Fresh-777").IsError);
                // put it back for the other tests
                var ali = _f.Customer("ali@galdadex.test");
                // The hash is rebuilt from the old password and the customer's id, the two values
                // Auth.Hash takes.
                ali["_PasswordHash"] = Auth.Hash("Ali-1234", (string)ali["CustomerId"]);

                // Runs after the restore, so the recovery flow starts again from Ali's original
                // password.
                ResumesAfterARestart("ali@galdadex.test", "label: Choose your new password.", "type 1 3", "tap Log in", "tap Forgot your password?", "type 3 ali@galdadex.test", "tap Send", "wait 1");
            });
        }

        [Fact]
        public void A_login_near_its_expiry_is_refreshed_once_and_a_refused_refresh_goes_on_as_the_guest()
        {
            _f.Run(() =>
            {
                _f.LogIn(AccountFixture.Demo, AccountFixture.DemoPassword);
                var authentication = Xamarin.Forms.DependencyService.Resolve<AuthenticationService>();
                // Reads the non-public Token through reflection on each call, so it returns the
                // token the service holds at that moment, even after a refresh.
                Token CurrentToken() => (Token)typeof(AuthenticationService).GetProperty("Token", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(authentication);
                // two requests at once meet the token near its expiry; the servers take its refresh token only once
                CurrentToken().ExpiresDateTime = DateTime.UtcNow;
                // Both calls start before the loop runs, so they meet the same expired token.
                var both = Task.WhenAll(authentication.GetAccessToken(), authentication.GetAccessToken());
                _host.RunUntil(() => both.IsCompleted);
                Assert.All(both.Result, Assert.NotNull);
                Assert.True(authentication.IsLoggedIn);

                // a refresh token the servers no longer know (they were restarted)
                CurrentToken().ExpiresDateTime = DateTime.UtcNow;
                CurrentToken().RefreshToken = "unknown";
                var access = authentication.GetAccessToken();
                _host.RunUntil(() => access.IsCompleted);
                // A refused refresh still yields an access token but ends the login, as the next
                // assertion checks.
                Assert.NotNull(access.Result);
                Assert.False(authentication.IsLoggedIn);
                // the tabs stay the diner's until the log out
                _host.Tab("Account");
                _host.Tap("Log out");
                _host.Tap("ok");
                _f.Until("News | Loyalty");
            });
        }

        [Fact]
        public void Logs_out_to_the_guest_tabs()
        {
            _f.Run(() =>
            {
                _f.LogIn(AccountFixture.Demo, AccountFixture.DemoPassword);
                _host.Tab("Account");
                _host.Tap("Log out");
                // The log out waits for this confirmation before anything happens.
                Assert.Contains("label: Do you want to log out?", _host.Screen());
                _host.Tap("ok");

                Assert.Contains("tabs: [Home] | Restaurants | News | Loyalty", _f.Until("News | Loyalty"));
                Assert.Equal("WelcomePage", _host.VisiblePage.GetType().Name);
            });
        }

        [Fact]
        public void Deletes_the_account_once_confirmed()
        {
            _f.Run(() =>
            {
                // Snapshot of the whole store before the deletion, so Ali's record can be restored
                // from it at the end.
                var before = _f.Backend.Store.Root.DeepClone();
                _f.LogIn("ali@galdadex.test", "Ali-1234");
                _host.Tab("Account");
                _host.Tap("Delete account");
                // "keep it" cancels, and the customer must still exist.
                _host.Tap("keep it");
                Assert.NotNull(_f.Customer("ali@galdadex.test"));

                _host.Tap("Delete account");
                _host.Tap("delete");

                Assert.Contains("tabs: [Home] | Restaurants | News | Loyalty", _f.Until("News | Loyalty"));
                Assert.Null(_f.Customer("ali@galdadex.test"));
                // Copies Ali's record back from the snapshot, matched with Store.Same on the
                // e-mail, so later tests can still sign in as Ali.
                _f.Backend.Store["Customers"].Add(before["Customers"].AsArray().First(c => Store.Same(c["Email"], "ali@galdadex.test")).DeepClone());
            });
        }

        [Fact]
        public void A_newer_api_level_blocks_the_app_with_the_update_prompt()
        {
            _f.Run(() =>
            {
                // The API_LEVEL entry in the first application's configurations.
                var level = _f.Backend.Store.All("Applications").First()["Configurations"].AsArray().OfType<JsonObject>().First(c => (string)c["ConfigurationId"] == "API_LEVEL");
                // Raised to 12, it must block a newly started phone; the finally puts back 11 even
                // when an assertion fails.
                level["Value"] = "12";
                var data = AccountFixture.Folder();
                try
                {
                    // The new phone starts, then taps ok on the prompt; the screen must record the
                    // opened Android store address and show no tabs.
                    var screen = _f.Phone(data, "wait 1", "tap ok");
                    Assert.Contains("label: A new version", screen);
                    Assert.Contains("opened: https://apps.galdadex.test/android", screen);
                    Assert.DoesNotContain("tabs:", screen);
                }
                finally { level["Value"] = "11"; Directory.Delete(data, true); }
            });
        }
    }
}
