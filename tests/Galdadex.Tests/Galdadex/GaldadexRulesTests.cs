/*
 * Checks three small rules the pages depend on. The first is how AutoWire maps a page type to its
 * view model type. The others are how two value converters turn a bound value into display text.
 * Each converter is built directly and called with the invariant culture, so no page or binding is
 * involved.
 */
using System.Globalization;
using Galdadex.Converters;
using Galdadex.Utils;
using JalsaLio.Services.Payment.Entities;
using Xunit;

namespace Galdadex.Tests
{
    /// <summary>
    /// Rules the pages rest on: which view model a page gets, and how bill lines read.
    /// </summary>
    public class GaldadexRulesTests
    {
        [Fact]
        public void AutoWire_gives_a_page_the_view_model_of_the_same_name_and_folder()
        {
            // Both cases follow one pattern: the Pages namespace segment becomes Mvvm, subfolders
            // stay as they are, and the Page suffix becomes ViewModel.
            Assert.Equal(typeof(Mvvm.Account.PaymentCards.PaymentCardsViewModel),
                AutoWire.GetViewModelTypeForView(typeof(Pages.Account.PaymentCards.PaymentCardsPage)));
            Assert.Equal(typeof(Mvvm.LoadingViewModel), AutoWire.GetViewModelTypeForView(typeof(Pages.LoadingPage)));
            // A page with no view model of its name keeps whatever binding context it has.
            Assert.Null(AutoWire.GetViewModelTypeForView(typeof(Pages.GenericNavigationPage)));
        }

        [Fact]
        public void LowerCase_lowers_text_and_leaves_numbers_to_the_binding_format()
        {
            var converter = new LowerCaseStringConverter();

            Assert.Equal("pizza margherita", converter.Convert("Pizza MARGHERITA", typeof(string), null, CultureInfo.InvariantCulture));
            // A value that is not a string comes back unchanged, here the decimal 12.5, so any
            // format on the binding still applies to it.
            Assert.Equal(12.5m, converter.Convert(12.5m, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Receipt_line_without_checkout_description_reads_quantity_and_description()
        {
            var converter = new TransactionCheckoutDescriptionConverter();
            var line = new Item { Quantity = 2, Description = "Coca Cola" };

            Assert.Equal("2 x Coca Cola", converter.Convert(line, typeof(string), null, CultureInfo.InvariantCulture));
            // Once CheckoutDescription is set, it replaces the whole line, including the quantity.
            line.CheckoutDescription = "Drinks";
            Assert.Equal("Drinks", converter.Convert(line, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }
}
