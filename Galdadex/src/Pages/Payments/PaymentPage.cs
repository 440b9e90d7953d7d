/*
 * A Xamarin.Forms page that builds its XAML UI and provides a row template: a truncated light-gray
 * label bound to an item's Description, styled with "LabelStyle" from page resources first, then
 * application resources.
 */
using JalsaLio.Services.Payment.Entities;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : BasePage
    {
        /// <summary>
        /// Partial class; InitializeComponent is generated from PaymentPage.xaml.
        /// </summary>
        public PaymentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each read of this property creates a new template, and each label it creates runs its
        /// own style lookup.
        /// </summary>
        private DataTemplate ItemDetailTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                Style = FindStyle("LabelStyle"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 13,
                TextColor = Color.LightGray
            };
            label.SetBinding(Label.TextProperty, nameof(ItemDetail.Description));
            return label;
        });

        private Style FindStyle(string key)
        {
            // If the page has the key but its value is not a Style, this returns null rather than
            // falling back to application resources.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue as Style;
            }

            // A null Style leaves the label with its default appearance.
            return null;
        }
    }
}
