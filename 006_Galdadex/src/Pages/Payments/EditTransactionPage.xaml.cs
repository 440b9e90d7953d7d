using FFImageLoading;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using Galdadex.Auxillary;
using Galdadex.Controllers;
using Galdadex.Managers;
using Galdadex.Models.Broker;
using Galdadex.Models.Broker.Wallets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    public partial class EditTransactionPage : BasePage
    {
        /// <summary>
        /// Screen for editing an existing payment transaction; the layout comes from the paired
        /// XAML markup.
        /// </summary>
        public EditTransactionPage()
        {
            // Must run first, since it builds the XAML controls that the rest of the page uses.
            InitializeComponent();
        }
    }
}
