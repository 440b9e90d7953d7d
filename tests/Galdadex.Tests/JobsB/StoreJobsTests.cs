using System.Linq;
using Xunit;

namespace Galdadex.Tests.JobsB
{
    public class StoreJobsTests
    {
        [Fact]
        public void A_guest_finds_a_store_by_city_and_by_position_and_opens_it()
        {
            using var host = Phone.Start(signedIn: false);
            host.Tab("Restaurants");
            host.Until("pin: Galdadex Torino Centro");
            host.Type("Search a city", "Torino");
            host.Tap("image go.png");
            Assert.Contains("map: 45.0703, 7.6869", host.Screen());
            host.Tap("Near me");
            var screen = host.Screen();
            Assert.Contains("map: 45.4642, 9.19", screen);
            Assert.Contains("entry: Milano", screen);

            host.Tap("Galdadex Duomo");
            screen = host.Until("Via Larga 10");
            Assert.StartsWith("== Galdadex Duomo ==", screen);
            Assert.Contains("label: +39 02 555 0101", screen);
            Assert.Contains("label: Parking", screen);
        }

        [Fact]
        public void The_store_page_calls_gives_directions_and_opens_menu_news_services_and_floor_map()
        {
            using var host = Phone.Start(signedIn: false);
            host.Tab("Restaurants");
            host.Until("Galdadex Duomo");
            host.Tap("Galdadex Duomo");
            host.Until("Via Larga 10");

            host.Tap("Call");
            Assert.Contains("** calling: +39 02 555 0101", host.Screen());
            host.Tap("Directions");
            host.Tap("Directions");
            Assert.Contains("** maps: Galdadex Duomo at 45.4628,9.1916, driving", host.Screen());
            host.Back();
            host.Tap("Menu");
            Assert.Contains("label: Document of", host.Until("Document of"));
            host.Back();
            host.Tap("News and events");
            var screen = host.Until("pizza night");
            Assert.Contains("spring menu", screen);
            host.Back();
            host.Tap("Our services");
            Assert.Contains("label: kids corner", host.Until("kids corner"));
            host.Back();
            host.Tap("Floor map");
            Assert.Contains("label: Document of", host.Until("Document of"));
        }
    }
}
