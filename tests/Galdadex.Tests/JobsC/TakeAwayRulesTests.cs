/*
 * Checks the rules under the take-away flow by changing the servers' store directly, driving the
 * App through the same pages, and restoring the data in a finally. The JobsC collection shares one
 * fixture and one store between tests, which is why each test must put its changes back. Each test
 * runs its steps on the phone thread through the fixture's On; all but the restart test start from
 * Home. The helpers work like those of the jobs tests. ToTime stops on a given store's time page,
 * and OpenCart opens the cart through its image.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using Galdadex.Pages.TakeAway;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.JobsC
{
    // The rules the take-away jobs rest on.
    [Collection("JobsC")]
    public class TakeAwayRulesTests
    {
        /// <summary>
        /// Id of the store whose slot plan the no-free-slot test changes. The fixture leaves the
        /// Duomo open all day.
        /// </summary>
        const string Torino = "5703e000-0000-4000-8000-000000000003";
        readonly TakeAwayFixture _f;
        readonly Galdadex.Host.Host _host;

        public TakeAwayRulesTests(TakeAwayFixture f)
        {
            _f = f;
            _host = f.Host;
        }

        Store Servers => Server.Of(_f.Servers).Store;

        /// <summary>
        /// The lines of the latest order. Last throws when no order exists yet.
        /// </summary>
        JsonArray Items() => (JsonArray)Servers.All("Transactions").Last(t => Store.Dec(t["TransactionType"]) == 1)["Items"];

        void Until<TPage>() where TPage : Page => _host.RunUntil(() => _host.VisiblePage is TPage && !((Pages.BasePage)_host.VisiblePage).IsLoadingVisible);

        void Shown(string text) => _host.RunUntil(() => { try { return _host.Screen().Contains(text); } catch (System.InvalidOperationException) { return false; } });

        void ToTime(string store)
        {
            _host.Tap("Take-away");
            Until<ChooseStoreTakeAwayPage>();
            _host.Tap(store);
            Until<ChooseTimeTakeAwayPage>();
        }

        void ToCatalog()
        {
            ToTime("Galdadex Duomo");
            _host.Tap("Open");
            Until<CatalogTakeAwayPage>();
            Shown("label: diavola");
        }

        void OpenCart()
        {
            // The cart is opened by tapping its image, which is found by its file name.
            _host.Tap("cart.png");
            Until<CartTakeAwayPage>();
        }

        [Fact]
        public void Take_away_opens_only_when_the_brand_enables_it()
        {
            // The ENABLE_TAKEAWAY entry among all applications' configurations. First throws if no
            // entry has it.
            var enabled = Servers.All("Applications").SelectMany(a => ((JsonArray)a["Configurations"]).OfType<JsonObject>()).First(c => Store.Same(c["ConfigurationId"], "ENABLE_TAKEAWAY"));
            _f.On(() =>
            {
                // Changed on the phone thread, before the restart that makes the App load the
                // configuration again.
                enabled["Value"] = "false";
                try
                {
                    _f.Restart();
                    // Uses _f.Host rather than _host, because Restart made a new Host while _host
                    // still holds the one from construction.
                    _f.Host.Tap("Take-away");
                    Assert.IsType<Pages.HomePage>(_f.Host.VisiblePage);
                    // No popup opens either; the tap is simply ignored.
                    Assert.DoesNotContain("-- over the page --", _f.Host.Screen());
                }
                finally
                {
                    // Turned back on and restarted again, so later tests get an App with take-away
                    // enabled.
                    enabled["Value"] = "true";
                    _f.Restart();
                }
            });
        }

        [Fact]
        public void Take_away_says_unavailable_when_no_store_has_services_now()
        {
            // Only the stores enabled now are collected. The finally then turns back on just these
            // and leaves any store that was already disabled as it was.
            var stores = Servers.All("Stores").Where(s => Store.Bool(s["EnableTakeAway"])).ToList();
            _f.On(() =>
            {
                _f.Home();
                foreach (var store in stores) store["EnableTakeAway"] = false;
                try
                {
                    _host.Tap("Take-away");
                    // A message appears and Home stays visible, with no store page pushed.
                    Shown("Take-away is not available right now.");
                    Assert.IsType<Pages.HomePage>(_host.VisiblePage);
                }
                finally { foreach (var store in stores) store["EnableTakeAway"] = true; }
            });
        }

        [Fact]
        public void A_store_with_no_free_slot_is_closed_and_cannot_start()
        {
            // The Torino store's slot plan. Setting Slots to 0 leaves it with no free slot.
            var plan = Servers.Find("Stores", "StoreId", Torino)["_TakeAwaySlots"];
            _f.On(() =>
            {
                _f.Home();
                // The finally puts the plan back to 6 slots.
                plan["Slots"] = 0;
                try
                {
                    ToTime("Galdadex Torino Centro");
                    Shown("Closed");
                    // The count before tapping, used to show that no order is created.
                    var before = Servers.All("Transactions").Count();
                    _host.Tap("Open");
                    // Checked straight after the tap: the App stays on the time page.
                    Assert.IsType<ChooseTimeTakeAwayPage>(_host.VisiblePage);
                    Assert.Equal(before, Servers.All("Transactions").Count());
                }
                finally { plan["Slots"] = 6; }
            });
        }

        [Fact]
        public void Cart_lines_are_keyed_by_article_and_options()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCatalog();
                // Three adds through Customize: one plain, then Basil twice. The two Basil adds
                // should merge into one line.
                foreach (var extra in new[] { null, "Basil", "Basil" })
                {
                    _host.Tap("Customize");
                    Until<ArticleTakeAwayPage>();
                    if (extra != null) _host.Tap(extra);
                    _host.Tap("Add to cart");
                    Until<CatalogTakeAwayPage>();
                }
                // Waits until all three units have reached the servers.
                _host.RunUntil(() => Items().Sum(i => Store.Dec(i["Quantity"])) == 3);
                Assert.Equal(new[] { "0:1", "1:2" }, Items().Select(i => $"{i["ItemDetails"].AsArray().Count}:{Store.Dec(i["Quantity"])}").OrderBy(x => x));

                OpenCart();
                Shown("Checkout 22.50 €");
                // Both lines show the same ingredients, so two rows of the cart end with them. The
                // Basil row also shows its extra.
                Assert.Equal(2, _host.Screen().Split('\n').Count(l => l.EndsWith("label: tomato, mozzarella, basil")));
                Assert.Contains("label: Basil", _host.Screen());
            });
        }

        [Fact]
        public void Checkout_does_nothing_on_an_empty_cart()
        {
            _f.On(() =>
            {
                _f.Home();
                ToCatalog();
                OpenCart();
                // The cart was opened without adding anything, so its total is 0.00 €.
                Shown("Checkout 0.00 €");
                _host.Tap("Checkout 0.00 €");
                // Checking out an empty cart leaves the cart page where it is.
                Assert.IsType<CartTakeAwayPage>(_host.VisiblePage);
            });
        }

        [Fact]
        public void The_discount_row_shows_only_when_a_discount_applies()
        {
            // The loyalty record of the customer with this id. Its Wallet is emptied for the test
            // and set back to 12.4 in the finally.
            var loyalty = Servers.All("Loyalties").First(l => Store.Same(l["CustomerId"], "c0570000-0000-4000-8000-000000000001"));
            _f.On(() =>
            {
                _f.Home();
                loyalty["Wallet"] = 0m;
                try
                {
                    ToCatalog();
                    _host.Tap("Add to cart");
                    _host.RunUntil(() => Items().Count == 1);
                    OpenCart();
                    Shown("Checkout 8.50 €");
                    _host.Tap("Checkout 8.50 €");
                    Until<CheckoutTakeAwayPage>();
                    Shown("1111");
                    // With an empty wallet the checkout shows no discount row.
                    Assert.DoesNotContain("Loyalty discount", _host.Screen());
                }
                finally { loyalty["Wallet"] = 12.4m; }
            });
        }
    }
}
