using Galdadex.Mvvm;
using Galdadex.Mvvm.Payments;
using ZXing.Net.Mobile.Forms;

namespace Galdadex.Pages.Payments
{
    public partial class CheckoutTransactionPage : BasePage
    {
        /// <summary>
        /// Bindings and view model come from the XAML via AutoWireViewModel.
        /// </summary>
        public CheckoutTransactionPage()
        {
            this.InitializeComponent();
        }
    }
}
