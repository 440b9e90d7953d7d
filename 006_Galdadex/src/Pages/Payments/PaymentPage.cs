using Galdadex.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    [XamlFilePath("Pages/Payments/PaymentPage.xaml")]
    public partial class PaymentPage : BasePage
    {
        /// <summary>
        /// Partial class; InitializeComponent is generated from the XAML file named above.
        /// </summary>
        public PaymentPage()
        {
            // Must run first so named XAML elements exist before use.
            InitializeComponent();
        }
    }
}
