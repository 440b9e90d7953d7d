/*
 * Pays a shared table bill through the App as the demo diner, while the test plays the other diner
 * directly against the servers. Each test gets its own phone from TablePhone.Home and makes a bill
 * with NewBill or Joined. It then steps through the pages with taps and QR scans, and waits on
 * Settled or RunUntil before checking. Checks read both the screen text and the bill's JSON in the
 * servers' store: a line's CustomerId and ItemStatus, and the demo diner's share in
 * CustomerTransactions, found by Share. Store data the tests change is written under the store's
 * lock and, where later tests could see it, restored in a finally.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using Xunit;

namespace Galdadex.Tests.JobsD
{
    // Paying the table's bill together, through the phone stand-in, as the demo diner; Ali is the other diner.
    public class TableBillTests
    {
        [Fact]
        public void ScanTheBillsQrThenJoinShowsItsLines()
        {
            // Each test starts from a phone of its own on Home.
            var phone = TablePhone.Home();
            // NewBill gives the QR code to scan and the bill's JSON on the servers.
            var (qr, bill) = phone.NewBill();
            phone.Host.Tap("Pay the bill");
            phone.Host.Scan(qr);
            phone.Settled();
            var join = phone.Host.Screen();
            // Before joining, the page shows the bill's pin and its store.
            Assert.Contains("label: " + Store.Str(bill["Pin"]), join);
            Assert.Contains("label: galdadex duomo", join);

            phone.Host.Tap("Join");
            // Waits for the bill page and for Busy to clear, so its lines are loaded before
            // reading.
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Pay all") && !phone.Busy);
            var screen = phone.Host.Screen();
            Assert.Contains("label: Diavola", screen);
            // 26.50 € is the whole bill's remainder, since nothing is paid yet.
            Assert.Contains("Still to pay: 26.50 €", screen);
            // The servers also record the demo diner as joined to this bill.
            Assert.True(Api.Joined(bill, TablePhone.Demo));
        }

        [Fact]
        public void JoinedFromAnotherDeviceAsksToForceAndJoins()
        {
            var phone = TablePhone.Home();
            // With the demo diner passed to NewBill, Join brings up the question below instead of
            // the bill page.
            var (qr, bill) = phone.NewBill(TablePhone.Demo);
            phone.Host.Tap("Pay the bill");
            phone.Host.Scan(qr);
            phone.Settled();
            phone.Host.Tap("Join");
            phone.Settled();
            Assert.Contains("Someone else is using this bill on another device. Join anyway?", phone.Host.Screen());
            // the popup covers the page: its Join button takes no finger
            Assert.Throws<ArgumentException>(() => phone.Host.Tap(phone.Host.Items.First(i => i.Text == "button: Join").Number));

            // ok forces the join, and the bill page opens.
            phone.Host.Tap("ok");
            phone.Settled();
            Assert.Contains("button: Pay all", phone.Host.Screen());
        }

        [Fact]
        public void MyPicksAndAnotherDinersArriveLive()
        {
            var phone = TablePhone.Home();
            var bill = phone.Joined();
            // star marks a line another diner chose, round_checkbox2 a free line, and checkmark2 a
            // line this diner chose.
            Assert.Equal("star", phone.Marks("Margherita"));
            Assert.Equal("round_checkbox2", phone.Marks("Diavola"));

            phone.Host.Tap("Diavola");
            phone.Settled();
            Assert.Equal("checkmark2", phone.Marks("Diavola"));
            // Tapping a free line gives it to the demo diner on the servers.
            Assert.Equal(TablePhone.Demo, Store.Str(phone.Item(bill, "Diavola")["CustomerId"]));

            // The other diner selects Tiramisu through the servers' API. The page picks the change
            // up without any tap.
            phone.AliPosts($"transaction/table/selectItem/{bill["TransactionId"]}/{phone.Item(bill, "Tiramisu")["ItemId"]}");
            phone.Host.RunUntil(() => phone.Marks("Tiramisu") == "star");

            // Ali reaches checkout: his name shows on his lines without a refresh
            phone.AliPosts($"transaction/table/lockItemsForPayment/{bill["TransactionId"]}");
            phone.Host.Wait(1);
            phone.AliPosts($"transaction/table/checkout/{bill["TransactionId"]}/false/false");
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("label: ali second"));
        }
    
        [Fact]
        public void AnotherDinersLineCannotBePicked()
        {
            var phone = TablePhone.Home();
            var bill = phone.Joined();
            // Tapping a line another diner chose changes nothing: its mark and its owner stay the
            // same.
            phone.Host.Tap("Margherita");
            phone.Settled();
            Assert.Equal("star", phone.Marks("Margherita"));
            Assert.Equal(TablePhone.Ali, Store.Str(phone.Item(bill, "Margherita")["CustomerId"]));
        }

        [Fact]
        public void PaySelectedDoesNothingUntilALineIsMine()
        {
            var phone = TablePhone.Home();
            phone.Joined();
            // The Pay selected button's command, read directly: it cannot run while no line is
            // this diner's.
            var pay = (Syncfusion.XForms.Buttons.SfButton)phone.Host.Items.First(i => i.Text.StartsWith("button: Pay selected")).Element;
            Assert.False(pay.Command.CanExecute(null));
            phone.Host.Tap("Pay selected");
            // Tapping it anyway leaves the bill page in place.
            Assert.Contains("== The bill ==", phone.Host.Screen());
            phone.Host.Tap("Coffee");
            phone.Settled();
            phone.Host.Tap("Pay selected");
            phone.Settled();
            // After picking Coffee, the checkout lists it at 1.50 €.
            Assert.Contains("label: Coffee", phone.Host.Screen());
            Assert.Contains("label: 1.50 €", phone.Host.Screen());
        }

        [Fact]
        public void PayAllEverythingUnpaidTakesEveryLineToCheckout()
        {
            var phone = TablePhone.Home();
            var bill = phone.Joined();
            phone.Host.Tap("Pay all");
            Assert.Contains("label: Pay all", phone.Host.Screen());
            // The chooser offers 16.50 € for the lines nobody else chose. 26.50 € minus 16.50 €
            // leaves 10.00 € on lines other diners chose.
            Assert.Contains(phone.Host.Items, i => i.Element is Xamarin.Forms.Label { Text: "Everything not chosen by others (16.50 €)" });
            // Everything unpaid also takes the other diners' lines, such as Margherita.
            phone.Choose("Everything unpaid (26.50 €)");
            phone.Settled();
            var screen = phone.Host.Screen();
            Assert.Contains("== Table " + Store.Str(bill["Pin"]), screen);
            Assert.Contains("label: Margherita", screen);
            Assert.Contains("label: 26.50 €", screen);
            // Afterwards every line of the bill belongs to the demo diner.
            Assert.All(((JsonArray)bill["Items"]).OfType<JsonObject>(), i => Assert.Equal(TablePhone.Demo, Store.Str(i["CustomerId"])));
        }

        [Fact]
        public void PayAllLeavesMyPaidLineOutOfMyTotal()
        {
            var phone = TablePhone.Home();
            var (qr, bill) = phone.NewBill();
            // Diavola is made the demo diner's and marked paid before scanning, under the store
            // lock because the servers read the same bill.
            lock (phone.Store.Lock) { var paid = phone.Item(bill, "Diavola"); paid["CustomerId"] = TablePhone.Demo; paid["ItemStatus"] = 1; }
            phone.Host.Tap("Pay the bill");
            phone.Host.Scan(qr);
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("button: Join") && !phone.Busy);
            phone.Host.Tap("Join");
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Pay all") && !phone.Busy);
            phone.Host.Tap("Pay all");
            // Both totals drop by Diavola's 8.50 €, from 26.50 to 18.00 and from 16.50 to 8.00, so
            // an already paid line is left out.
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("item: Everything unpaid (18.00 €)"));
            Assert.Contains("item: Everything not chosen by others (8.00 €)", phone.Host.Screen());
        }

        /// <summary>The bill page with Diavola mine, then checkout.</summary>
        static JsonObject CheckoutDiavola(TablePhone phone)
        {
            // Joins a new bill, picks Diavola and goes to checkout. The returned object is the
            // bill in the servers' store, so later reads show the servers' updates.
            var bill = phone.Joined();
            phone.Host.Tap("Diavola");
            phone.Settled();
            phone.Host.Tap("Pay selected");
            phone.Settled();
            return bill;
        }

        /// <summary>
        /// The demo diner's share of the bill. Single throws if there is none or more than one.
        /// </summary>
        static JsonObject Share(JsonObject bill) => ((JsonArray)bill["CustomerTransactions"]).OfType<JsonObject>().Single(s => Store.Same(s["CustomerId"], TablePhone.Demo));

        [Fact]
        public void LoyaltyDiscountAndInvoiceDataPayAZeroTotalThroughRegisterPayment()
        {
            var phone = TablePhone.Home();
            var bill = CheckoutDiavola(phone);
            // The loyalty discount covers all of Diavola's 8.50 €, so the share's grand total
            // becomes 0.
            phone.Host.Tap("Use my loyalty discount");
            phone.Settled();
            phone.Host.Tap("I want an invoice");
            phone.Settled();
            Assert.Equal(8.5m, Store.Dec(Share(bill)["DiscountLoyalty"]));
            Assert.Equal(0m, Store.Dec(Share(bill)["GrandTotal"]));

            phone.Host.Tap("Pay");
            phone.Settled();
            // Because an invoice was asked for, Pay first asks which invoice data to use.
            Assert.Contains("Choose the invoice data.", phone.Host.Screen());
            // Picks a saved invoice data entry by its business name.
            phone.Host.Tap("Demo Design S.r.l.");
            phone.Host.Tap("Continue");
            phone.Settled();
            phone.Host.Tap("Pay");
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Payment completed, thank you!"));
            var receipt = phone.Host.Screen();
            Assert.Contains("== Receipt ==", receipt);
            Assert.Contains("label: Diavola", receipt);
            // No card payment carries a 0 amount, so the zero total was settled without the card
            // SDK.
            Assert.Empty(phone.Host.CardSdk.Payments.Where(p => p.Contains(" 0 ")));
            Assert.True(Store.Bool(Share(bill)["Completed"]));
            Assert.True(Store.Bool(Share(bill)["Invoice"]));
            // Diavola's ItemStatus is 1 after paying, against 0 when a payment is cancelled.
            Assert.Equal(1m, Store.Dec(phone.Item(bill, "Diavola")["ItemStatus"]));
            // The servers mail the invoice to the chosen business, named in the subject.
            Assert.Contains(Server.Of(phone.App).Outbox, m => m.To == "demodesign@pec.galdadex.test" && m.Subject.Contains("Demo Design S.r.l."));

            // the receipt's Invoice opens the invoice the servers issued, and its link answers
            phone.Host.Tap("ok");
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Tell us how it went!"));
            phone.Host.Tap("cancel");
            // The invoice link the servers stored on the share.
            var link = Store.Str(Share(bill)["InvoiceUrl"]);
            Assert.Equal(link, OpenInvoice(phone));
            using var http = new System.Net.Http.HttpClient();
            // .Result blocks the test thread until the servers answer the link.
            Assert.True(http.GetAsync(link).Result.IsSuccessStatusCode);
        }

        /// <summary>Taps the receipt's Invoice: the link the browser is asked to open.</summary>
        static string OpenInvoice(TablePhone phone)
        {
            // Browser.Handler is static, so the old handler is kept and put back in the finally
            // even if the wait fails.
            var browser = Xamarin.Essentials.Browser.Handler;
            string opened = null;
            // Records the uri instead of opening a browser.
            Xamarin.Essentials.Browser.Handler = (uri, mode) => opened = uri;
            try
            {
                phone.Host.Tap("Invoice");
                // Waits until the tap has reached the browser call.
                phone.Host.RunUntil(() => opened != null);
            }
            finally { Xamarin.Essentials.Browser.Handler = browser; }
            return opened;
        }

        [Fact]
        public void CardPaymentApprovedIsPolledUntilPaidThenTheReceiptShows()
        {
            var phone = TablePhone.Home();
            var bill = CheckoutDiavola(phone);
            // The first Pay leaves checkout for the pay page; the second Pay, below, makes the
            // payment.
            phone.Host.Tap("Pay");
            phone.Settled();
            // Queues a card so the next payment is approved.
            phone.Host.CardSdk.NextPayment(new Galdadex.Host.CardSdk.Card());
            phone.Host.Tap("Pay");
            // The App polls the servers until they report the share paid, and only then shows the
            // receipt.
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Payment completed, thank you!"));
            var receipt = phone.Host.Screen();
            Assert.Contains("label: Diavola", receipt);
            Assert.Contains("label: 8.50 €", receipt);
            Assert.True(Store.Bool(Share(bill)["Completed"]));
            Assert.Equal(1m, Store.Dec(phone.Item(bill, "Diavola")["ItemStatus"]));
            // After this payment the bill itself reads TransactionStatus 2.
            Assert.Equal(2m, Store.Dec(bill["TransactionStatus"]));

            // the success alert's follow-up: the table survey
            phone.Host.Tap("ok");
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Tell us how it went!"));
            phone.Host.Tap("ok");
            // ok on the prompt opens the survey page.
            phone.Host.RunUntil(() => phone.Host.VisiblePage is Galdadex.Pages.SurveyPage);
        }

        [Fact]
        public void ThePayPageOffersTheDefaultCardThoughAnotherSortsFirst()
        {
            var phone = TablePhone.Home();
            // The demo diner's cards, handled as in the take-away default-card test.
            var cards = phone.Store.All("CustomerCards").Where(c => Store.Same(c["CustomerId"], TablePhone.Demo)).ToList();
            // Sets IsDefault only on the card with these last four digits, under the store lock.
            void Default(string four) { lock (phone.Store.Lock) foreach (var c in cards) c["IsDefault"] = Store.Str(c["LastFourDigits"]) == four; }
            Default("4242");
            try
            {
                CheckoutDiavola(phone);
                phone.Host.Tap("Pay");
                phone.Settled();
                // The pay page offers the default 4242 card and no 1111 card.
                Assert.Contains("label: VISA 4242", phone.Host.Screen());
                Assert.DoesNotContain("VISA 1111", phone.Host.Screen());
            }
            finally { Default("1111"); }
        }

        [Fact]
        public void CancelledCardPaymentLeavesTheLinesUnpaid()
        {
            var phone = TablePhone.Home();
            var bill = CheckoutDiavola(phone);
            phone.Host.Tap("Pay");
            phone.Settled();
            // No card was queued with NextPayment, so this payment ends cancelled and is recorded
            // as 850 for 8.50 €.
            phone.Host.Tap("Pay");
            phone.Settled();
            Assert.Contains(phone.Host.CardSdk.Payments, p => p.EndsWith(" 850 cancelled"));
            // The line stays unpaid and the share stays incomplete.
            Assert.Equal(0m, Store.Dec(phone.Item(bill, "Diavola")["ItemStatus"]));
            Assert.False(Store.Bool(Share(bill)["Completed"]));
        }

        [Fact]
        public void PaymentPollGivesUpWithPaymentUnknown()
        {
            var phone = TablePhone.Home();
            var bill = CheckoutDiavola(phone);
            phone.Host.Tap("Pay");
            phone.Settled();
            // the servers never see the gateway's callback for this amount: the payment stays unconfirmed
            lock (phone.Store.Lock) Share(bill)["GrandTotal"] = 9.5m;
            phone.Host.CardSdk.NextPayment(new Galdadex.Host.CardSdk.Card());
            phone.Host.Tap("Pay");
            // Waits up to 20 seconds for the App to stop polling, after which it returns to Home
            // with a payment pending message.
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("payment pending"), TimeSpan.FromSeconds(20));
            Assert.Contains("== Home", phone.Host.Screen());
            Assert.False(Store.Bool(Share(bill)["Completed"]));
        }

        [Fact]
        public void AClosedBillSendsBackToTheFirstPage()
        {
            var phone = TablePhone.Home();
            var bill = phone.Joined();
            // The bill is closed on the servers while the page still shows it.
            lock (phone.Store.Lock) bill["TransactionStatus"] = 1;
            // The next tap finds the bill closed and sends the diner back to the first page.
            phone.Host.Tap("Coffee");
            phone.Settled();
            var screen = phone.Host.Screen();
            Assert.Contains("This bill is closed", screen);
            Assert.Contains("Pay the bill", screen);
        }

        [Fact]
        public void InvoiceDataWithoutPecOrSdiWarnsAndOpensTheInvoiceData()
        {
            var phone = TablePhone.Home();
            // Invoice data for the demo diner with a business name and a VAT number but no Pec or
            // Sdi field.
            var data = new JsonObject(Store.Ci) { ["CustomerInvoiceDataId"] = Guid.NewGuid().ToString(), ["CustomerId"] = TablePhone.Demo, ["BusinessName"] = "No Pec S.r.l.", ["Vat"] = "01234567897" };
            // Added under the store lock and removed in the finally, so later tests don't meet the
            // warning.
            lock (phone.Store.Lock) phone.Store["CustomerInvoiceDatas"].Add(data);
            try
            {
                phone.Host.Tap("Pay the bill");
                // The warning appears as soon as Pay the bill is tapped.
                Assert.Contains("Some invoice data is incomplete.", phone.Host.Screen());
                // update opens the invoice data page, which shows the incomplete entry.
                phone.Host.Tap("update");
                phone.Settled();
                Assert.Contains("label: no pec s.r.l.", phone.Host.Screen());
            }
            finally
            {
                lock (phone.Store.Lock) phone.Store["CustomerInvoiceDatas"].Remove(data);
            }
        }

        /// <summary>A bill on which the demo diner paid Tiramisu and Coffee (6.50 €), invoice ready.</summary>
        static JsonObject PaidBill(TablePhone phone)
        {
            // The QR code is not needed, because this bill is only read back through the history.
            var (_, bill) = phone.NewBill(TablePhone.Demo);
            lock (phone.Store.Lock)
            {
                // The demo diner's completed share with its invoice ready. Its Created time is a
                // minute from now.
                var share = new JsonObject(Store.Ci)
                {
                    ["CustomerTransactionId"] = Guid.NewGuid().ToString(), ["CustomerId"] = TablePhone.Demo, ["TransactionId"] = Store.Str(bill["TransactionId"]),
                    ["BrandId"] = Store.Str(bill["BrandId"]), ["ExternalId"] = "T0012-9", ["Total"] = 6.5m, ["DiscountLoyalty"] = 0m, ["GrandTotal"] = 6.5m,
                    ["Invoice"] = true, ["InvoiceUrl"] = "https://invoices.galdadex.test/T0012-9.pdf", ["Completed"] = true, ["CustomerTransactionStatus"] = 1,
                    ["Created"] = Store.Date(DateTime.Now.AddMinutes(1)),
                };
                ((JsonArray)bill["CustomerTransactions"]).Add(share);
                // Tiramisu and Coffee become the demo diner's paid lines, tied to the share by its
                // id. Their sum is the share's 6.50 €.
                foreach (var item in new[] { phone.Item(bill, "Tiramisu"), phone.Item(bill, "Coffee") })
                {
                    item["CustomerId"] = TablePhone.Demo;
                    item["ItemStatus"] = 1;
                    item["CustomerTransactionId"] = Store.Str(share["CustomerTransactionId"]);
                }
            }
            return bill;
        }

        [Fact]
        public void PaymentsHistoryListsMyPaidShare()
        {
            var phone = TablePhone.Home();
            PaidBill(phone);
            phone.Host.Tab("Account");
            phone.Host.Tap("Payments");
            phone.Settled();
            var screen = phone.Host.Screen();
            Assert.Contains("== Payments ==", screen);
            Assert.Contains("label: 6.50 €", screen);
            // The date shown is the share's Created time, a minute from now, formatted in the
            // current culture as the list shows it.
            Assert.Contains("label: " + DateTime.Now.AddMinutes(1).ToString("dd MMM yyyy", System.Globalization.CultureInfo.CurrentCulture), screen);
        }

        [Fact]
        public void ReceiptOfAPaymentOpensItsInvoice()
        {
            var phone = TablePhone.Home();
            PaidBill(phone);
            phone.Host.Tab("Account");
            phone.Host.Tap("Payments");
            phone.Settled();
            // The history row is tapped by its amount.
            phone.Host.Tap("6.50 €");
            phone.Settled();
            var receipt = phone.Host.Screen();
            Assert.Contains("== Receipt ==", receipt);
            Assert.Contains("label: Tiramisu", receipt);
            Assert.Contains("label: Coffee", receipt);
            // The receipt's Invoice opens the share's InvoiceUrl.
            Assert.Equal("https://invoices.galdadex.test/T0012-9.pdf", OpenInvoice(phone));
        }
}
}
