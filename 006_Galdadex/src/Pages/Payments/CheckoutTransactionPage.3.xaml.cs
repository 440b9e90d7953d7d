using JalsaLio.Extensions;
using JalsaLio.Mvvm.Menu;
using JalsaLio.Mvvm.Payments;
using JalsaLio.Services.Bookings;
using JalsaLio.Services.Payment.Entities;
using MiniGuid;
using Newtonsoft.Json;
using Galdadex.Mvvm.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Item = JalsaLio.Services.Payment.Entities.Item;

namespace Galdadex.Pages.Payments
{
    [XamlFilePath("Pages/Payments/CheckoutTransactionPage.xaml")]
    public partial class CheckoutTransactionPage : BasePage
    {
        /// <summary>
        /// Builds a template rather than a single label, so each use of the template creates its
        /// own Label with styling and translated text resolved at that moment.
        /// </summary>
        private DataTemplate CreateTransactionHintTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = (Style)FindStaticResource("LabelStyle"),
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(40, 30, 40, 0),
                    TextColor = (Color)FindStaticResource("TextGrayColor")
                };

                var translate = new Translate { Value = "CHECKOUT_TRANSACTION_HINT" };
                // ProvideValue gets a null service provider, so the translation must not depend on
                // target-object context.
                label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);

                return label;
            });
        }

        /// <summary>
        /// Page resources win over application resources; when the key is missing from both, the
        /// application indexer throws rather than returning null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
