using Galdadex.Mvvm.Payments;
using JalsaLio.Services.Payment.Entities;
using Galdadex.Presenters;
using Xamarin.Forms;
using JalsaLio;
using JalsaLio.Extensions;
using JalsaLio.Interfaces;
using Galdadex.Interfaces;
using Syncfusion.XForms.Buttons;
using JalsaLio.Services.UserAccount.Entities;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.PosIntegration;
using JalsaLio.Services.Payment.PosIntegration.Entities;
using Galdadex.Views;
using JalsaLio.Services.DataPolling.Entities;
using Galdadex.Utilities;
using JalsaLio.Providers.Order;
using JalsaLio.Services.Order.Completion.Entities;
using Galdadex.ViewCells.Payments;
using Galdadex.Pages.Orders;
using Galdadex.ViewModels;
using JalsaLio.Services.Payment.PosIntegration.QuickCharge.Entities;
using Galdadex.Converters;
using JalsaLio.Services.Payment.PosIntegration.Crypta.Entities;
using Xamarin.Essentials;
using JalsaLio.Services.Product;

namespace Galdadex.Pages.Payments
{
    public partial class CheckoutTransactionPage : BasePage
    {
        private DataTemplate CreateTransactionItemTemplate()
        {
            // Each row gets its own grid and labels, built when the list creates the cell.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(40d, 0d)
                };
                // The star column takes the remaining width, so a long description truncates
                // rather than pushing the auto-sized price off screen.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var descriptionLabel = new Label
                {
                    Style = GetLabelStyle(),
                    VerticalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Binding to "." hands the whole item to the converter, which builds the
                // description.
                descriptionLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: new TransactionCheckoutDescriptionConverter()));
                grid.Children.Add(descriptionLabel);

                var priceLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = GetLabelStyle()
                };
                Grid.SetColumn(priceLabel, 1);
                // The format string is resolved once per template instantiation, in the current
                // language, and is applied after the converter lowercases the price text.
                var priceFormat = (string)new Translate { Value = "CHECKOUT_TRANSACTION_PRICE" }.ProvideValue(null);
                priceLabel.SetBinding(Label.TextProperty,
                    new Binding("CheckoutPrice", converter: new LowerCaseStringConverter(), stringFormat: priceFormat));
                grid.Children.Add(priceLabel);

                var divider = new BoxView
                {
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = Color.White
                };
                Grid.SetColumn(divider, 0);
                // Spanning both columns makes the divider run under the description and the price
                // alike.
                Grid.SetColumnSpan(divider, 2);
                // The divider is hidden when ListIsLast is true, so only the final row has no line
                // beneath it.
                divider.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ListIsLast", converter: new InverseBoolConverter()));
                divider.HeightRequest = 1d;
                grid.Children.Add(divider);

                return grid;
            });
        }

        private Style GetLabelStyle()
        {
            // A style on the page overrides the application-wide one; otherwise the application
            // resource is used.
            if (Resources != null && Resources.TryGetValue("LabelStyle", out var style))
                return (Style)style;
            return (Style)Application.Current.Resources["LabelStyle"];
        }
    }
}
