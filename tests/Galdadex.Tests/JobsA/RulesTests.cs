/*
 * UI tests that drive the sign-in, password recovery, sign-up and invoice-data forms through an
 * AccountFixture and check the rendered screen text, where a disabled button reads as
 * "(disabled)". Every test body runs inside _f.Run and reaches its form through the fixture's
 * helpers and taps on _host. The fixture is shared by the whole "JobsA" collection. A test that
 * changes a backend customer record, such as the failed-login count or the expired flag, therefore
 * puts that record back before it ends.
 */
using System.Linq;
using Xunit;

namespace Galdadex.Tests.JobsA
{
    // The rules and error paths the sign-in and account jobs rest on.
    [Collection("JobsA")]
    public class RulesTests
    {
        /// <summary>
        /// xUnit injects this fixture. The class declares no class fixture of its own, so it comes
        /// from the collection definition and is the same instance for every test in the
        /// collection.
        /// </summary>
        readonly AccountFixture _f;
        /// <summary>
        /// Reads the fixture's Host again on every use instead of keeping its own copy.
        /// </summary>
        Galdadex.Host.Host _host => _f.Host;

        public RulesTests(AccountFixture f) { _f = f; }

        [Fact]
        public void An_empty_or_malformed_email_keeps_login_recover_and_preregister_disabled()
        {
            _f.Run(() =>
            {
                _f.Welcome();
                _host.Tap("Log in");
                // The password is filled first so that the email is the only wrong field. Both an
                // empty value and a value with no @ leave Log in disabled.
                _f.Type(4, "Demo-1234");
                _f.Type(2, "");
                Assert.Contains("button: Log in (disabled)", _host.Screen());
                _f.Type(2, "demo.galdadex.test");
                Assert.Contains("button: Log in (disabled)", _host.Screen());

                _host.Tap("Forgot your password?");
                Assert.Contains("button: Send (disabled)", _host.Screen());
                // An address that has an @ but no dot after it still counts as malformed here.
                _f.Type(3, "demo@galdadex");
                Assert.Contains("button: Send (disabled)", _host.Screen());

                // Starts over before the sign-up form. Its Continue stays disabled both while the
                // field is empty and when nothing follows the @.
                _f.Welcome();
                _host.Tap("Sign up");
                Assert.Contains("button: Continue (disabled)", _host.Screen());
                _f.Type(3, "nobody@");
                Assert.Contains("button: Continue (disabled)", _host.Screen());
            });
        }

        [Fact]
        public void A_wrong_password_shows_the_invalid_credentials_alert()
        {
            _f.Run(() =>
            {
                _f.Welcome();
                _host.Tap("Log in");
                _f.Type(4, "Wrong-000");
                _f.Type(2, AccountFixture.Demo);
                _host.Tap("Log in");

                // Until waits for the alert text and returns the whole screen. The visible page
                // must still be the login page behind the alert.
                Assert.Contains("label: Wrong e-mail or password.", _f.Until("Wrong e-mail"));
                Assert.Equal("LoginPage", _host.VisiblePage.GetType().Name);

                // the fifth locks the login: the app waits on the PIN page for the reset the servers mail
                var sent = _f.Backend.Outbox.Count;
                // Runs MaxFailedLogins - 1 times, so together with the wrong attempt above exactly
                // MaxFailedLogins attempts fail, e.g. 1 + 4 = 5 when the limit is 5. The fields
                // are not retyped, so each tap sends the same wrong password again.
                for (var i = 1; i < Galdadex.Backend.Auth.MaxFailedLogins; i++)
                {
                    _host.Back(); // the alert covers the page
                    _host.Tap("Log in");
                    _f.Idle();
                }
                _f.Until("Too many wrong passwords");
                _host.Tap("Recover password");
                _host.RunUntil(() => _host.VisiblePage.GetType().Name.StartsWith("PasswordRecovery"));
                Assert.Contains(_f.Backend.Outbox.Skip(sent), m => m.To == AccountFixture.Demo && m.Link != null);
                // Resets the shared customer's failed-login counter. Without this, later tests
                // that sign in with this account would hit the lock.
                _f.Customer(AccountFixture.Demo)["_FailedLogins"] = 0;
                _f.Forget();
            });
        }

        [Fact]
        public void An_expired_password_leads_to_recovery()
        {
            _f.Run(() =>
            {
                var ali = _f.Customer("ali@galdadex.test");
                // The flag is set on the backend record before logging in. The finally block
                // clears it even when an assertion fails, because other tests share the record.
                ali["_PasswordExpired"] = true;
                var sent = _f.Backend.Outbox.Count;
                try
                {
                    _f.Welcome();
                    _host.Tap("Log in");
                    _f.Type(4, "Ali-1234");
                    _f.Type(2, "ali@galdadex.test");
                    _host.Tap("Log in");
                    Assert.Contains("label: Your password has expired: choose a new one.", _f.Until("expired"));
                    _host.Tap("Recover password");

                    _host.RunUntil(() => _host.VisiblePage.GetType().Name.StartsWith("PasswordRecovery"));
                    // the servers mailed the reset with the refusal
                    Assert.Contains(_f.Backend.Outbox.Skip(sent), m => m.To == "ali@galdadex.test" && m.Link != null);
                }
                finally { ali["_PasswordExpired"] = false; _f.Forget(); }
            });
        }

        [Fact]
        public void Register_needs_matching_passwords_and_both_consents()
        {
            _f.Run(() =>
            {
                _f.Welcome();
                _host.Tap("Sign up");
                _f.Type(3, "rita@galdadex.test");
                _host.Tap("Continue");
                _f.Idle();
                // After Continue, the form appears under "Almost done" only once the message
                // mailed to that address has been opened through the fixture.
                _f.OpenMail("rita@galdadex.test");
                _f.Until("label: Almost done");
                // the regulation and the two optional consents on; the programme's (the basic privacy consent) off
                foreach (var consent in new[] { "I agree to receive offers", "I agree to the processing of my data", "I accept the regulation" })
                {
                    // Items is refreshed before each lookup, since every tap changes the screen.
                    // The tap goes to the item numbered one below the consent's label.
                    _host.Screen();
                    _f.Tap(System.Linq.Enumerable.Single(_host.Items, i => i.Text == "label: " + consent).Number - 1);
                }
                // The confirmation field first gets a different value so that the mismatch message
                // shows. The fields are filled from the highest item number down.
                _f.Type(14, "Other-999");
                _f.Type(11, "Secret-99");
                _f.Type(9, "20121");
                _f.Type(7, "1990-05-04");
                _f.Type(5, "Rossi");
                _f.Type(3, "Rita");
                Assert.Contains("label: The passwords don't match.", _host.Screen());
                Assert.Contains("button: Sign up (disabled)", _host.Screen());

                // With matching passwords the button stays disabled while one consent is still
                // off. Turning that consent on is what enables Sign up.
                _f.Type(14, "Secret-99");
                Assert.Contains("button: Sign up (disabled)", _host.Screen());
                _host.Tap("off");
                Assert.DoesNotContain("button: Sign up (disabled)", _host.Screen());
                // Filling in the form alone creates no customer record.
                Assert.Null(_f.Customer("rita@galdadex.test"));
                _f.Forget();
            });
        }

        [Fact]
        public void Invoice_data_checks_vat_zip_pec_and_tax_code()
        {
            _f.Run(() =>
            {
                _f.LogIn("ali@galdadex.test", "Ali-1234");
                _host.Tab("Account");
                _host.Tap("Profile");
                _host.Tap("Invoice data");
                _f.Idle();
                _host.Tap("Add invoice data");
                _f.Idle();
                // With only this one field filled, Import stays disabled.
                _f.Type(1, "1234");
                Assert.Contains("button: Import (disabled)", _host.Screen());
                _f.Type(24, "NOTACODE");
                _f.Type(20, "123");
                _f.Type(18, "not-a-mail");
                _f.Type(14, "12");
                _f.Type(6, "Acme");
                // A single screen read must hold all four field errors at the same time.
                var screen = _host.Screen();
                foreach (var error in new[] { "Invalid VAT number.", "Invalid ZIP code.", "Invalid PEC address.", "Invalid tax code." })
                    Assert.Contains("label: " + error, screen);
                // a company's tax code is 11 digits
                _f.Type(27, "01234567897");
                // Only the tax-code error is checked again here, and it must be gone.
                Assert.DoesNotContain("Invalid tax code.", _host.Screen());
            });
        }
    }
}
