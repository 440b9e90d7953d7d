/*
 * News tests for a guest and for a signed-in customer. As a guest, the list shows news and events
 * but not the promotion or the winter menu, and its items open a document and an external browser
 * link. Signed in, a home slide opens an HTML page, and a promotion's coupon shows as a QR whose
 * barcode record carries the demo customer's id.
 */
using System.Linq;
using Xunit;

namespace Galdadex.Tests.JobsB
{
    public class NewsJobsTests
    {
        [Fact]
        public void A_guest_reads_news_and_events_and_opens_an_items_pdf_and_link()
        {
            using var host = Phone.Start(signedIn: false);
            host.Tab("News");
            var screen = host.Until("pizza night");
            Assert.Contains("spring menu", screen);
            Assert.DoesNotContain("10% off", screen);
            Assert.DoesNotContain("winter menu", screen);

            host.Tap("spring menu");
            host.Tap("the menu");
            Assert.Contains("label: Document of", host.Until("Document of"));
            host.Back();
            host.Back();
            host.Tap("pizza night");
            host.Tap("all events");
            // The link leaves the app, so the screen reports the browser opening it.
            Assert.Contains("** browser: https://www.galdadex.test/events", host.Screen());
        }

        [Fact]
        public void Signed_in_the_news_has_promotions_whose_coupon_shows_as_a_qr_and_home_slides_open()
        {
            using var host = Phone.Start(signedIn: true);
            // Taps the first home item whose text begins with an image URL.
            host.Tap(host.Items.First(i => i.Text.StartsWith("item: image http")).Number);
            Assert.Contains("label: <html><head></head><body>", host.Until("<body>"));
            host.Back();

            host.Tab("News");
            host.Until("10% off take-away");
            host.Tap("10% off take-away");
            host.Tap("Show the code");
            var screen = host.Until("QR_CODE");
            Assert.Contains("label: QR_CODE 260x260: 2000000000008", screen);
            Assert.Contains("label: Code 2000000000008", screen);
            var barcode = Phone.Servers.Store.Find("Barcodes", "EanCode", "2000000000008");
            Assert.Equal("c0570000-0000-4000-8000-000000000001", (string)barcode["_CustomerId"]);
        }
    }
}
