/*
 * Builds the visuals of a checkout transaction list in code. The constructor loads the XAML and
 * gives ItemsList a header template that shows a translated hint. A row template lays out each
 * item as a one-line description, a lowercased and formatted price and a thin divider. Styles and
 * colors are looked up in the page's resources first and then in the application's. Translated
 * texts come from the Translate markup extension, called directly with a null service provider.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using JalsaLio.Extensions;
using Galdadex.Converters;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckoutTransactionPage : BasePage
    {
        public CheckoutTransactionPage()
        {
            // InitializeComponent must run first, because ItemsList is only set once the XAML has
            // loaded, and its HeaderTemplate is assigned right after.
            this.InitializeComponent();
            // The list shows the hint over the guest's own lines.
            ItemsList.HeaderTemplate = CreateTransactionHintTemplate();
        }

        private DataTemplate CreateTransactionHintTemplate()
        {
            // The factory runs each time the list creates the header, so the label and its
            // resource lookups are built anew for each instance.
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
                // The result is cast to string, so the extension must yield a string for this key.
                label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);

                return label;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // Falls back to application resources, and this indexer throws KeyNotFoundException if
            // neither dictionary holds the key.
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateTransactionItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(40d, 0d)
                };
                // The star column takes the width left over after the auto column has sized itself
                // to the price, so the description is the text that gets tail-truncated.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var descriptionLabel = new Label
                {
                    Style = GetLabelStyle(),
                    VerticalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                descriptionLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: new TransactionCheckoutDescriptionConverter()));
                grid.Children.Add(descriptionLabel);

                var priceLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = GetLabelStyle()
                };
                Grid.SetColumn(priceLabel, 1);
                var priceFormat = (string)new Translate { Value = "CHECKOUT_TRANSACTION_PRICE" }.ProvideValue(null);
                // The converter lowercases the CheckoutPrice value before stringFormat applies the
                // translated pattern.
                priceLabel.SetBinding(Label.TextProperty,
                    new Binding("CheckoutPrice", converter: new LowerCaseStringConverter(), stringFormat: priceFormat));
                grid.Children.Add(priceLabel);

                var divider = new BoxView
                {
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = Color.White
                };
                Grid.SetColumn(divider, 0);
                Grid.SetColumnSpan(divider, 2);
                // The divider shows under every row except the one whose ListIsLast is true.
                divider.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ListIsLast", converter: new InverseBoolConverter()));
                divider.HeightRequest = 1d;
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Uses the same page-then-application lookup as FindStaticResource, fixed to the
        /// LabelStyle key.
        /// </summary>
        private Style GetLabelStyle()
        {
            if (Resources != null && Resources.TryGetValue("LabelStyle", out var style))
                return (Style)style;
            return (Style)Application.Current.Resources["LabelStyle"];
        }

		/// <summary>
		/// Each read builds a new template whose rows are empty StackLayouts.
		/// </summary>
		internal DataTemplate TransactionItemTemplate => new DataTemplate(() => new StackLayout());
    }
}
