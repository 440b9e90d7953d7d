/*
 * Drives take-away orders end to end as the demo diner. Each test hands its steps to the fixture's
 * phone thread through On, starts from Home, taps through the pages by their visible text, and
 * then checks both the screen and the servers' in-memory store. Order and Items re-read the latest
 * transaction whose TransactionType is 1 from that store, so every check sees what the App sent
 * rather than only what it shows. Until and Shown poll through the host. ToCatalog and ToCheckout
 * are the shared routes most tests begin with. All tests share one fixture, so a test that changes
 * store data puts it back in a finally.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using Galdadex.Pages.TakeAway;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.JobsC
{
    // Take-away orders through the pages, as the demo diner.
    [Collection("JobsC")]
    public class TakeAwayJobsTests
    {
        /// <summary>
        /// xUnit makes a new instance of this class for each test and hands every one the same
        /// TakeAwayFixture of the JobsC collection.
        /// </summary>
        readonly TakeAwayFixture _f;
        /// <summary>
        /// Captured at construction, so this is the host the fixture had when the test began.
        /// Restart puts a new Host on the fixture, and a test that restarts must read it from
        /// there.
        /// </summary>
        readonly Galdadex.Host.Host _host;

        public TakeAwayJobsTests(TakeAwayFixture f)
        {
            _f = f;
            _host = f.Host;
        }

        /// <summary>
        /// The servers' store, which tests read and write directly to check or arrange the data
        /// behind the pages.
        /// </summary>
        Store Servers => Server.Of(_f.Servers).Store;

        /// <summary>
        /// The latest order, or null before one exists. It is looked up again on every call, so
        /// waits and assertions see the App's newest changes.
        /// </summary>
        JsonObject Order() => Servers.All("Transactions").LastOrDefault(t => Store.Dec(t["TransactionType"]) == 1);

        /// <summary>
        /// Waits until the visible page is of the given type and its loading indicator is off, so
        /// taps don't land on a page still fetching its data.
        /// </summary>
        void Until<TPage>() where TPage : Page => _host.RunUntil(() => _host.VisiblePage is TPage && !((Pages.BasePage)_host.VisiblePage).IsLoadingVisible);

        void Until(System.Func<bool> condition) => _host.RunUntil(condition);

        /// <summary>
        /// Polls until the rendered screen contains the text. An InvalidOperationException while
        /// reading the screen counts as not yet, so a page caught mid-change is retried instead of
        /// failing the test.
        /// </summary>
        void Shown(string text) => _host.RunUntil(() => { try { return _host.Screen().Contains(text); } catch (System.InvalidOperationException) { return false; } });

        /// <summary>Home → Take-away → the Duomo's pin → the first pickup time → the catalog.</summary>
        void ToCatalog()
        {
            _host.Tap("Take-away");
            Until<ChooseStoreTakeAwayPage>();
            _host.Tap("Galdadex Duomo");
            Until<ChooseTimeTakeAwayPage>();
            // Open takes the first pickup time offered. The fixture opens the Duomo all day, so a
            // time is always there whatever the hour.
            _host.Tap("Open");
            Until<CatalogTakeAwayPage>();
            // Waiting for an article's label shows the catalog is filled, not just pushed.
            Shown("label: diavola");
        }

        [Fact]
        public void Start_pick_store_and_time_browse_the_catalog()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCatalog();
                // Opening the catalog has already created the order on the servers, tied to the
                // store picked.
                var order = Order();
                Assert.Equal(TakeAwayFixture.Duomo, Store.Str(order["StoreId"]));
                Assert.Contains("label: diavola", _host.Screen());

                // Switching categories from pizzas to drinks shows the drinks' articles with their
                // prices.
                _host.Tap("pizzas");
                _host.Tap("drinks");
                Assert.Contains("label: cola", _host.Screen());
                Assert.Contains("label: 2.50€", _host.Screen());
            });
        }
    

        /// <summary>
        /// Walks up the Parent chain until it meets the TopBar component (true) or runs out
        /// (false). A label with the same text elsewhere on the page therefore gives false.
        /// </summary>
        static bool InTopBar(Element e) => e != null && (e is Components.TakeAway.TopBar || InTopBar(e.Parent));

        /// <summary>
        /// The lines of the latest order. This throws while no order exists, so callers reach it
        /// only after ToCatalog.
        /// </summary>
        JsonArray Items() => (JsonArray)Order()["Items"];

        /// <summary>A diavola in the cart, then the cart, then its checkout.</summary>
        void ToCheckout(string card = "1111")
        {
            // card is the last four digits the checkout should show as its payment card. 1111 is
            // the demo diner's default card unless a test changes it.
            ToCatalog();
            _host.Tap("Add to cart");
            // Waits for the new line to reach the servers' order before looking at the page.
            Until(() => Items().Count == 1);
            Shown("button: +");
            // the cart button on the top bar, showing its badge
            Until(() => _host.Items.Any(i => i.Text == "label: 1" && InTopBar(i.Element)));
            // Tapped by the item's number because the same label text can match other elements on
            // the page.
            _host.Tap(_host.Items.First(i => i.Text == "label: 1" && InTopBar(i.Element)).Number);
            Until<CartTakeAwayPage>();
            // 8.50 € is the price of the single diavola added above.
            Shown("Checkout 8.50 €");
            _host.Tap("Checkout 8.50 €");
            Until<CheckoutTakeAwayPage>();
            Shown(card);
        }

        [Fact]
        public void Add_and_remove_a_plain_article()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCatalog();
                _host.Tap("Add to cart");
                // After adding, the Add button gives way to a stepper; its + button is awaited
                // before tapping.
                Shown("button: +");
                _host.Tap("+");
                // + raises the same line to quantity 2 instead of adding a second line.
                Until(() => Items().Count == 1 && Store.Dec(Items()[0]["Quantity"]) == 2);
                Shown("label: 2");

                _host.Tap("-");
                Until(() => Store.Dec(Items()[0]["Quantity"]) == 1);
                // The second - takes the quantity from 1 to 0, which removes the line and brings
                // back Add to cart.
                _host.Tap("-");
                Until(() => Items().Count == 0);
                Shown("button: Add to cart");
            });
        }

        [Fact]
        public void Configure_an_articles_options_and_quantity()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCatalog();
                _host.Tap("pizzas");
                _host.Tap("menus");
                Shown("label: pizza menu");
                _host.Tap("Customize");
                Until<ArticleTakeAwayPage>();

                // the drink line is required: nothing is added until it has a choice
                _host.Tap("Add to cart");
                // Checked straight after the tap, since nothing is expected to change.
                Assert.IsType<ArticleTakeAwayPage>(_host.VisiblePage);
                Assert.Empty(Items());

                _host.Tap("Cola");
                // + sets two menus before adding, so the shown price is for two.
                _host.Tap("+");
                Shown("label: 18.00€");
                _host.Tap("Add to cart");
                Until<CatalogTakeAwayPage>();
                Until(() => Items().Count == 1);
                var item = Items().Single();
                // The line keeps the article's external id, and the chosen drink becomes the
                // line's first ItemDetails entry.
                Assert.Equal("M01", Store.Str(item["ExternalId"]));
                Assert.Equal(2, (int)Store.Dec(item["Quantity"]));
                Assert.Equal("D02", Store.Str(item["ItemDetails"][0]["ExternalId"]));
            });
        }

        [Fact]
        public void Review_the_cart_and_check_out_a_cancelled_card_payment_leaves_the_order_unpaid()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCheckout();
                Assert.Contains("label: galdadex duomo", _host.Screen());
                Assert.Contains("label: 8.50 €", _host.Screen());

                // Taking the count first lets the wait below see this attempt, however many
                // payments earlier tests made.
                var payments = _host.CardSdk.Payments.Count;
                _host.Tap("Pay");
                Until(() => _host.CardSdk.Payments.Count > payments);
                _host.Settle();
                // No card was queued with NextPayment, so the card SDK ends the attempt as
                // cancelled. Its record ends with 850, the 8.50 € total in cents.
                Assert.EndsWith("850 cancelled", _host.CardSdk.Payments.Last());
                Assert.IsType<CheckoutTakeAwayPage>(_host.VisiblePage);
                // The order stays at TransactionStatus 0 with its total unchanged, so it can still
                // be paid.
                Assert.Equal(0, (int)Store.Dec(Order()["TransactionStatus"]));
                Assert.Equal(8.5m, Store.Dec(Order()["GrandTotal"]));

                // back in the cart (its rows now the checked-out order's), removing its last line shows the empty text at once
                _host.Back();
                Until<CartTakeAwayPage>();
                // - on the only line, at quantity 1, removes it.
                _host.Tap("-");
                Until(() => Items().Count == 0);
                _host.Settle();
                Assert.Contains("label: Your cart is empty", _host.Screen());
                Assert.DoesNotContain("label: diavola", _host.Screen());
            });
        }

        [Fact]
        public void Pay_by_card_and_see_the_confirmation()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCheckout();
                // Queuing a card makes the next payment go through, unlike in the cancelled case.
                _host.CardSdk.NextPayment(new Galdadex.Host.CardSdk.Card());
                _host.Tap("Pay");
                Until<ConfirmTakeAwayPage>();
                // Status 1 after paying, against 0 after a cancelled payment.
                Assert.Equal(1, (int)Store.Dec(Order()["TransactionStatus"]));
                // Tapping the store's phone number asks the phone to call it; the host writes that
                // call onto the screen text.
                _host.Tap("+39 02 555 0101");
                Assert.Contains("** calling: +39 02 555 0101", _host.Screen());

                // then the survey of the store's take-away (it asks four seconds later)
                Shown("Tell us how it went!");
                _host.Tap("ok");
                // Closing the survey prompt with ok leads to a page titled with the store's name.
                Until(() => _host.VisiblePage.Title == "Galdadex Duomo");
            });
        }

        [Fact]
        public void Checkout_offers_the_default_card_though_another_sorts_first()
        {
            // The demo diner's saved cards, read on the test thread before any step runs.
            var cards = Servers.All("CustomerCards").Where(c => Store.Same(c["CustomerId"], Galdadex.Tests.JobsD.TablePhone.Demo)).ToList();
            // Marks as default only the card with these last four digits. This runs under the
            // store's lock because the servers use the same objects.
            void Default(string four) { lock (Servers.Lock) foreach (var c in cards) c["IsDefault"] = Store.Str(c["LastFourDigits"]) == four; }
            Default("4242");
            // The finally restores 1111 as the default, which ToCheckout and the other tests of
            // the collection expect.
            try
            {
                _f.On(() =>
                {
                    _f.Home();
                    ToCheckout("4242");
                    // Only the default card, 4242, is offered; nothing of 1111 shows.
                    Assert.DoesNotContain("1111", _host.Screen());
                });
            }
            finally { Default("1111"); }
        }

        [Fact]
        public void A_zero_total_after_the_loyalty_discount_is_paid_through_registerPayment()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCheckout();
                var payments = _host.CardSdk.Payments.Count;
                // The loyalty discount is 8.50 €, the whole diavola, which leaves a grand total of
                // 0.
                _host.Tap("Loyalty discount 8.50 €");
                Until(() => Store.Dec(Order()["GrandTotal"]) == 0 && !((Pages.BasePage)_host.VisiblePage).IsLoadingVisible);
                _host.Tap("Pay");
                Until<ConfirmTakeAwayPage>();
                // The card payment count is unchanged, so the zero total was settled without the
                // card SDK.
                Assert.Equal(payments, _host.CardSdk.Payments.Count);
                Assert.Equal(0m, Store.Dec(Order()["GrandTotal"]));
                Assert.Equal(1, (int)Store.Dec(Order()["TransactionStatus"]));
                Shown("Tell us how it went!");
                _host.Tap("cancel");
            });
        }

        [Fact]
        public void Leaving_an_unpaid_order_deletes_it()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCatalog();
                // Kept so the order can still be looked up by id after the App leaves it.
                var id = Store.Str(Order()["TransactionId"]);
                _host.Tap("Add to cart");
                Until(() => Items().Count == 1);
                // Going back from the catalog with a line in the cart and nothing paid.
                _host.Back();
                // Find returns null once the servers have deleted the order.
                Until(() => Servers.Find("Transactions", "TransactionId", id) == null);
            });
        }
    

        [Fact]
        public void Take_away_history_and_its_receipt_by_mail()
        {
            _f.On(() =>
            {
                _f.Home();
                _host.Tab("Account");
                _host.Tap("Take-away orders");
                Shown("label: 01 Dec 2026");
                // 11.00 € is the diavola's 8.50 € plus the cola's 2.50 € seen in the catalog.
                Assert.Contains("label: 11.00 €", _host.Screen());

                _host.Tap("01 Dec 2026");
                // Tapping the order's row opens its payment page, which lists the lines.
                Until<Pages.Payments.PaymentPage>();
                Assert.Contains("label: Diavola", _host.Screen());
                _host.Tap("Invoice");
                Shown("The receipt has been sent to your e-mail.");
                // The last mail in the servers' outbox is the receipt just asked for.
                var mail = Server.Of(_f.Servers).Outbox.Last();
                Assert.Equal("demo@galdadex.test", mail.To);
                // The subject lists the lines and the same 11.00 total as the history row.
                Assert.Contains("TA0001: 1 x Diavola, 1 x Cola, total 11.00 EUR", mail.Subject);
            });
        }
    }
}
