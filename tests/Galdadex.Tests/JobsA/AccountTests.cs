/*
 * Drives the signed-in customer's account pages through the shared AccountFixture. Each test runs
 * its steps on the phone thread through Run, logs in, and opens one item of the Account tab. It
 * then acts on views by label or by their number on the current screen. Results are checked both
 * in the screen text and in the records held by the Server's Store. All tests in the JobsA
 * collection share one App and one Server, so several tests put back the records they changed,
 * such as the profile fields, the password hash and the cards.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using Xunit;

namespace Galdadex.Tests.JobsA
{
    // The signed-in diner's account pages.
    [Collection("JobsA")]
    public class AccountTests
    {
        readonly AccountFixture _f;
        /// <summary>
        /// This reads through the fixture on every use, because the fixture assigns Host on its
        /// phone thread.
        /// </summary>
        Galdadex.Host.Host _host => _f.Host;

        public AccountTests(AccountFixture f) { _f = f; }

        /// <summary>
        /// Open always goes through LogIn, which starts from Welcome and logs out first when
        /// needed. Each test therefore begins with a fresh login, whatever page the previous test
        /// left open.
        /// </summary>
        void Open(string item)
        {
            _f.LogIn("ali@galdadex.test", "Ali-1234");
            _host.Tab("Account");
            _host.Tap(item);
            // Idle waits until the busy popup is gone, so the page's loaded data is on screen.
            _f.Idle();
        }

        /// <summary>
        /// The record is looked up in the Store on each access, so the assertions see it as the
        /// Server holds it after a save.
        /// </summary>
        JsonObject Ali => _f.Customer("ali@galdadex.test");

        [Fact]
        public void Edits_the_profile_and_changes_the_password()
        {
            _f.Run(() =>
            {
                Open("Profile");
                Assert.Contains("segment: Male (selected)", _host.Screen());
                _host.Tap("Female");
                // Views 16 and 18 are the new password and its confirmation. Different values
                // there make the page show a mismatch and disable Save.
                _f.Type(16, "Newer-555");
                _f.Type(18, "Other-555");
                _host.Tap("Save");
                Assert.Contains("label: The passwords don't match.", _host.Screen());
                Assert.Contains("button: Save (disabled)", _host.Screen());
                _f.Type(18, "Newer-555");
                // With the confirmation now matching, the current password goes in view 14 and the
                // new first name in view 2.
                _f.Type(14, "Ali-1234");
                _f.Type(2, "Alina");
                _host.Tap("Save");

                Assert.Contains("label: Saved.", _f.Until("Saved."));
                Assert.Equal("ProfilePage", _host.VisiblePage.GetType().Name);
                Assert.Equal("Alina", (string)Ali["FirstName"]);
                // The page stores 1 after Female is tapped, and the cleanup below writes 0 back
                // for the Male selection seen at the start.
                Assert.Equal(1, (int)Ali["Sex"]);
                // The new password is checked by requesting a token straight from the auth
                // endpoint, outside the App.
                Assert.False(_f.Token("ali@galdadex.test", "Newer-555").IsError);
                _host.Back();
                _host.Back();
                _host.Tap("Profile");
                _f.Idle();
                Assert.Contains("segment: Female (selected)", _host.Screen());
                // The later tests log in with this record, so the first name, the sex and the
                // password hash built from the old password and CustomerId are put back.
                Ali["FirstName"] = "Ali";
                Ali["Sex"] = 0;
                Ali["_PasswordHash"] = Auth.Hash("Ali-1234", (string)Ali["CustomerId"]);
            });
        }

        [Fact]
        public void Adds_a_card_through_the_card_sdk()
        {
            _f.Run(() =>
            {
                Open("Payment cards");
                Assert.Contains("label: No saved cards.", _host.Screen());
                // The card is queued for the card SDK before Add a card is tapped. The
                // cancelled-payment test taps without queuing one.
                _host.CardSdk.NextPayment(new Galdadex.Host.CardSdk.Card { Pan = "5255000000004444", Brand = "MasterCard", FirstName = "Ali", LastName = "Second" });
                _host.Tap("Add a card");

                // Only the last four digits are shown on the page and kept in the Store.
                Assert.Contains("label: •••• •••• •••• 4444", _f.Until("4444"));
                var card = _f.Backend.Store.All("CustomerCards").Single(c => Store.Same(c["CustomerId"], (string)Ali["CustomerId"]));
                Assert.Equal("4444", (string)card["LastFourDigits"]);
                // Removing the card lets the next test see No saved cards again.
                _f.Backend.Store["CustomerCards"].Remove(card);
            });
        }

        [Fact]
        public void A_cancelled_card_payment_adds_no_card()
        {
            _f.Run(() =>
            {
                Open("Payment cards");
                // No card was queued with NextPayment, so the payment returns none and no card is
                // saved.
                _host.Tap("Add a card");
                _f.Idle();

                Assert.Contains("label: No saved cards.", _host.Screen());
                Assert.DoesNotContain(_f.Backend.Store.All("CustomerCards"), c => Store.Same(c["CustomerId"], (string)Ali["CustomerId"]));
            });
        }

        [Fact]
        public void Sets_the_default_card_then_deletes_the_other()
        {
            _f.Run(() =>
            {
                var id = (string)Ali["CustomerId"];
                // Builds a card record for this customer that differs only in its last four digits
                // and its IsDefault flag.
                JsonObject Card(string four, bool isDefault) => new JsonObject
                {
                    ["CustomerCardId"] = System.Guid.NewGuid().ToString(), ["CustomerId"] = id, ["BrandId"] = "b7a4d000-0000-4000-8000-000000000001",
                    ["Description"] = "VISA " + four, ["HolderName"] = "Ali Second", ["CardType"] = 1, ["LastFourDigits"] = four, ["IsDefault"] = isDefault,
                    ["ContractId"] = "C" + four, ["Created"] = "2026-01-02T10:00:00",
                };
                // Both cards are written straight into the Store before the page opens, so the
                // list loads them without the card SDK.
                _f.Backend.Store["CustomerCards"].Add(Card("2222", true));
                _f.Backend.Store["CustomerCards"].Add(Card("3333", false));
                Open("Payment cards");
                _host.Tap("•••• 3333");
                _f.Idle();
                _host.Tap("Set as default");
                _f.Idle();
                // Once the card is the default, the action is no longer offered.
                Assert.DoesNotContain("Set as default", _host.Screen());
                var cards = _f.Backend.Store.All("CustomerCards").Where(c => Store.Same(c["CustomerId"], id)).ToList();
                Assert.True((bool)cards.Single(c => (string)c["LastFourDigits"] == "3333")["IsDefault"]);

                _host.Back();
                // The card ending 2222 is no longer the default, and it is the one deleted next.
                _host.Tap("•••• 2222");
                _f.Idle();
                _host.Tap("Delete card");
                // Deleting asks for confirmation first, and ok confirms it.
                Assert.Contains("label: Delete this card?", _host.Screen());
                _host.Tap("ok");
                _f.Until("Add a card");

                Assert.DoesNotContain("2222", _host.Screen());
                Assert.Equal(new[] { "3333" }, _f.Backend.Store.All("CustomerCards").Where(c => Store.Same(c["CustomerId"], id)).Select(c => (string)c["LastFourDigits"]));
                // Any remaining card of this customer is removed so later tests start with none.
                foreach (var c in _f.Backend.Store.All("CustomerCards").Where(c => Store.Same(c["CustomerId"], id)).ToList()) _f.Backend.Store["CustomerCards"].Remove(c);
            });
        }

        [Fact]
        public void Adds_invoice_data_imported_from_the_vat_number_then_edits_and_deletes_it()
        {
            _f.Run(() =>
            {
                Open("Profile");
                _host.Tap("Invoice data");
                _f.Idle();
                _host.Tap("Add invoice data");
                _f.Idle();
                // View 1 is the VAT number field. Import fills the form from the Server, with the
                // company name in upper case.
                _f.Type(1, "13579246805");
                _host.Tap("Import");
                _f.Idle();
                Assert.Contains("ACME S.P.A.", _host.Screen());
                // On this add form view 13 is the ZIP code. Three digits are rejected and Save
                // stays disabled until the code is valid.
                _f.Type(13, "123");
                _host.Tap("Save");
                Assert.Contains("label: Invalid ZIP code.", _host.Screen());
                Assert.Contains("button: Save (disabled)", _host.Screen());
                _f.Type(13, "10121");
                _host.Tap("Save");
                _f.Until("Add invoice data");
                // The list shows the name in lower case, and the later taps use that text.
                Assert.Contains("acme s.p.a.", _host.Screen());
                var data = _f.Backend.Store.All("CustomerInvoiceDatas").Single(d => Store.Same(d["CustomerId"], (string)Ali["CustomerId"]));
                Assert.Equal("10121", (string)data["ZipCode"]);

                _host.Back(); // "Saved." covers the page
                _host.Tap("acme s.p.a.");
                _f.Idle();
                _f.Type(3, "Corso Italia 2");
                // On the edit page view 13 is a mail field, because numbers follow the current
                // screen. An invalid mail disables Save, and an empty field lets the save go
                // through.
                _f.Type(13, "not-a-mail");
                Assert.Contains("button: Save (disabled)", _host.Screen());
                _f.Type(13, "");
                _host.Tap("Save");
                _f.Idle();
                // Reads Address from the record fetched before the edit and, when that is null,
                // from the record found again in the Store.
                Assert.Equal("Corso Italia 2", (string)data["Address"] ?? (string)_f.Backend.Store.All("CustomerInvoiceDatas").Single(d => Store.Same(d["CustomerId"], (string)Ali["CustomerId"]))["Address"]);

                _host.Back();
                _host.Tap("acme s.p.a.");
                _f.Idle();
                _host.Tap("Delete");
                _host.Tap("ok");
                _f.Until("Add invoice data");
                // After the confirmed delete, no invoice data remains for this customer.
                Assert.DoesNotContain(_f.Backend.Store.All("CustomerInvoiceDatas"), d => Store.Same(d["CustomerId"], (string)Ali["CustomerId"]));
            });
        }

        [Fact]
        public void Saves_the_allergens_and_the_culinary_preferences()
        {
            _f.Run(() =>
            {
                Open("Allergens");
                // Tapping a name selects it, and one allergen saved yields one entry in
                // CustomerAllergens.
                _host.Tap("gluten");
                _host.Tap("Save");
                Assert.Contains("label: Saved.", _f.Until("Saved."));
                Assert.Single((JsonArray)Ali["CustomerAllergens"]);

                // The first Back closes the Saved. message that covers the page, and the second
                // leaves the page.
                _host.Back();
                _host.Back();
                _host.Tap("Culinary preferences");
                _f.Idle();
                _host.Tap("vegan");
                _host.Tap("fish");
                _host.Tap("Save");
                Assert.Contains("label: Saved.", _f.Until("Saved."));
                // The two preferences tapped give two entries.
                Assert.Equal(2, ((JsonArray)Ali["CustomerCulinaryPreferences"]).Count);
            });
        }

        [Fact]
        public void Shows_the_wifi_status_and_opens_the_settings()
        {
            _f.Run(() =>
            {
                Open("Wi-Fi");
                // Until waits for the connection check to finish before the status text is
                // checked.
                Assert.Contains("label: You are connected.", _f.Until("connected"));
                _host.Tap("Wi-Fi settings");
                // The request to open the Wi-Fi settings appears as a line in the screen text.
                Assert.Contains("** settings: Wi-Fi", _host.Screen());
            });
        }

        [Fact]
        public void Sends_a_support_request_with_a_photo_only_with_subject_and_message()
        {
            _f.Run(() =>
            {
                Open("Support");
                _f.Type(4, "The soup was cold");
                // A message alone keeps Send disabled, because the subject in view 2 is needed
                // too.
                Assert.Contains("button: Send (disabled)", _host.Screen());
                _f.Type(2, "Cold soup");
                _host.Tap("Attach a picture");
                // The attached picture is listed on the page by its file name.
                Assert.Contains("label: photo.png", _host.Screen());
                _host.Tap("Send");

                Assert.Contains("label: Thank you, we will answer soon.", _f.Until("answer soon"));
                // The request arrives as a mail in the Server's Outbox whose subject carries the
                // typed subject and the image count.
                Assert.Contains(_f.Backend.Outbox, m => m.Subject.Contains("Cold soup") && m.Subject.Contains("1 image"));
            });
        }
    }
}
