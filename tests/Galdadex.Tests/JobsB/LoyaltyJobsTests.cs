using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Galdadex.Mvvm.Account;
using JalsaLio.Common;
using JalsaLio.Services;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.JobsB
{
    public class LoyaltyJobsTests
    {
        const string Demo = "c0570000-0000-4000-8000-000000000001";
        const string Brand = "b7a4d000-0000-4000-8000-000000000001";

        [Fact]
        public void Home_shows_status_and_points_the_card_its_qr_and_the_movements_page_by_page()
        {
            // Adds 20 movements only when fewer than 25 exist, so repeated runs don't keep growing
            // the list. Their Ids run 100–119 and the month cycles through 1–9, e.g. i = 10 gives
            // 2024-02-01.
            var movements = Phone.Servers.Store["LoyaltyMovements"];
            lock (Phone.Servers.Store.Lock)
                if (movements.Count < 25)
                    for (var i = 0; i < 20; i++)
                        movements.Add(new JsonObject { ["Id"] = 100 + i, ["CustomerId"] = Demo, ["BrandId"] = Brand, ["MovementType"] = 0, ["PointsQuantity"] = 10, ["Date"] = $"2024-0{1 + i % 9}-01T00:00:00", ["PointsQuantityText"] = "10" });

            // The score is read from the store before the phone starts, and Home must show exactly
            // this value.
            var score = (int)Phone.Servers.Store.All("Loyalties").First(l => (string)l["CustomerId"] == Demo)["Score"];
            using var host = Phone.Start(signedIn: true);
            var screen = host.Until($"label: {score}");
            Assert.Contains("label: samurai", screen);

            host.Tap("My card");
            screen = host.Until("QR_CODE");
            Assert.Contains("label: 2900000012345", screen);
            Assert.Contains($"label: {score} points", screen);

            host.Tap("Points history");
            screen = host.Until("Points earned");
            // The first page lists 20 movements, and Load More must bring the count above 20.
            Assert.Equal(20, host.Items.Count(i => i.Text == "item:"));
            host.Tap("Load More");
            // Screen() runs inside the condition so that Items is refreshed on each pass.
            host.RunUntil(() => { host.Screen(); return host.Items.Count(i => i.Text == "item:") > 20; });
        }

        [Fact]
        public void The_loyalty_cards_qr_is_the_encoded_weltatix_tag_time_and_card_code()
        {
            using var host = Phone.Start(signedIn: true);
            host.Tab("Card");
            // Takes the text after the last ": " on the screen line that holds QR_CODE, which is
            // the encoded value.
            var qr = host.Until("label: 2900000012345").Split('\n').First(l => l.Contains("QR_CODE")).Split(": ").Last().Trim();
            // Decode is private and static, so the test reaches it through reflection.
            var decode = typeof(WeltaTixQrCode).GetMethod("Decode", BindingFlags.NonPublic | BindingFlags.Static);
            var payload = (string)decode.Invoke(null, new object[] { qr });
            Assert.True(System.Text.RegularExpressions.Regex.IsMatch(payload, "^WELTATIX[0-9]{14}2900000012345$"), qr + " -> " + payload);
            // The 14 digits after the 8-character prefix are parsed as yyyyMMddHHmmss and must lie
            // within five minutes of the local clock.
            Assert.True(Math.Abs((DateTime.ParseExact(payload.Substring(8, 14), "yyyyMMddHHmmss", null) - DateTime.Now).TotalMinutes) < 5);
        }

        [Fact]
        public void A_guest_reads_the_loyalty_regulation()
        {
            using var host = Phone.Start(signedIn: false);
            host.Tab("Loyalty");
            Assert.Contains("label: Document of", host.Until("Document of"));
        }

        [Fact]
        public void Scanning_a_receipt_adds_its_points_and_an_unknown_code_says_they_will_arrive()
        {
            // Clears ScannedBy so the same receipt can be scanned again on every run.
            lock (Phone.Servers.Store.Lock) Phone.Servers.Store.Find("Receipts", "Code", "GDX-R-1002")["ScannedBy"] = null;
            var score = (int)Phone.Servers.Store.All("Loyalties").First(l => (string)l["CustomerId"] == Demo)["Score"];
            using var host = Phone.Start(signedIn: true);
            host.Tab("Account");
            host.Until("Scan a receipt");
            host.Tap("Scan a receipt");
            host.Scan("GDX-R-1002");
            Assert.Contains("label: Points added!", host.Until("Points added!"));
            // The scan marks the receipt with the signed-in customer's id.
            Assert.Equal(Demo, (string)Phone.Servers.Store.Find("Receipts", "Code", "GDX-R-1002")["ScannedBy"]);

            host.Tap("Points added!");
            host.Tap("Scan a receipt");
            // A code that matches no receipt still gets a positive message rather than an error.
            host.Scan("https://example.test/not-a-receipt");
            Assert.Contains("label: Receipt received: the points will arrive soon.", host.Until("Receipt received"));

            // Home shows the receipt's 120 points
            host.Tap("Receipt received");
            host.Tab("Home");
            // Home must show the score read before the scan plus exactly those points; the unknown
            // code adds nothing.
            host.Until($"label: {score + 120}");
        }

        [Fact]
        public void A_business_agreement_code_is_added_and_an_empty_code_sends_nothing()
        {
            using var host = Phone.Start(signedIn: true);
            // Opens the convention page directly through the navigation service instead of by
            // taps.
            host.Run(DependencyService.Resolve<INavigationService>().NavigateToAsync<ConventionViewModel>());
            host.Settle();
            var loyalty = Phone.Servers.Store.All("Loyalties").First(l => (string)l["CustomerId"] == Demo);
            // Removes any code left by an earlier run, so the empty-code check starts from a
            // missing key.
            lock (Phone.Servers.Store.Lock) loyalty.Remove("_BusinessAgreement");

            host.Tap("Add");
            Assert.DoesNotContain("Convention added.", host.Screen());
            // With the entry empty, Add shows no message and writes nothing to the record.
            Assert.Null(loyalty["_BusinessAgreement"]);

            // Types into the first entry on the page.
            host.Type(host.Items.First(i => i.Text.StartsWith("entry:")).Number, "ACME2026");
            host.Tap("Add");
            Assert.Contains("label: Convention added.", host.Until("Convention added."));
            Assert.Equal("ACME2026", (string)loyalty["_BusinessAgreement"]);
        }
    }
}
