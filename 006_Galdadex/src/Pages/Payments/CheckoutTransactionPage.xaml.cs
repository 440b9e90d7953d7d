using FFImageLoading;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Syncfusion.SfNumericUpDown.XForms;

using Galdadex.Css;
using Galdadex.Models;
using Galdadex.Models.Customer;
using Galdadex.Models.Payments;
using Galdadex.Services;
using Galdadex.Services.Authentication;
using Galdadex.Services.Order;
using Galdadex.ViewModels;
using Galdadex.ViewModels.Payments;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    public partial class CheckoutTransactionPage : BasePage
    {
        /// <summary>
        /// Code-behind for the page declared in CheckoutTransactionPage.xaml; the XAML root must
        /// stay a BasePage with this x:Class for the partial class to match.
        /// </summary>
        public CheckoutTransactionPage()
        {
            // Loads the XAML layout; nothing on the page exists until this runs.
            this.InitializeComponent();
        }
    }
}
