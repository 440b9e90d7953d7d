using System.Linq;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using Galdadex.Pages.TakeAway;
using Xamarin.Forms;
using Xunit;

namespace Galdadex.Tests.JobsC
{
    // Take-away orders (jobs 33-43, 52) through the pages, as the demo diner.
    [Collection("JobsC")]
    public class TakeAwayJobsTests
    {
        readonly TakeAwayFixture _f;
        readonly Galdadex.Host.Host _host;

        public TakeAwayJobsTests(TakeAwayFixture f)
        {
            _f = f;
            _host = f.Host;
            _f.Home();
        }

        Store Servers => Server.Of(_f.Servers).Store;

        JsonObject Order() => Servers.All("Transactions").LastOrDefault(t => Store.Dec(t["TransactionType"]) == 1);

        void Until<TPage>() where TPage : Page => _host.RunUntil(() => _host.VisiblePage is TPage && !((Pages.BasePage)_host.VisiblePage).IsLoadingVisible);

        void Shown(string text) => _host.RunUntil(() => { try { return _host.Screen().Contains(text); } catch (System.InvalidOperationException) { return false; } });

        /// <summary>Home → Take-away → the Duomo's pin → the first pickup time → the catalog.</summary>
        void ToCatalog()
        {
            _host.Tap("Take-away");
            Until<ChooseStoreTakeAwayPage>();
            TakeAwayFixture.TapPin(_host, "Galdadex Duomo");
            Until<ChooseTimeTakeAwayPage>();
            _host.Tap("Open");
            Until<CatalogTakeAwayPage>();
            Shown("label: diavola");
        }

        [Fact]
        public void Start_pick_store_and_time_browse_the_catalog()
        {
            ToCatalog();
            var order = Order();
            Assert.Equal(TakeAwayFixture.Duomo, Store.Str(order["StoreId"]));
            Assert.Contains("label: diavola", _host.Screen());

            _host.Tap("pizzas");
            _host.Tap("drinks");
            Assert.Contains("label: cola", _host.Screen());
            Assert.Contains("label: 2.50€", _host.Screen());
        }
    }
}
