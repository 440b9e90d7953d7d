using Galdadex.Components.DynamicControls;
using Galdadex.Models;
using Galdadex.Models.App;
using Galdadex.Models.App.Delivery;
using Galdadex.Pages.Base;
using Galdadex.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    public partial class CartTakeAwayPage : BasePage
    {
        /// <summary>
        /// Code-behind for the takeaway cart page; layout and bindings come from the paired XAML.
        /// </summary>
        public CartTakeAwayPage()
        {
            // Must run first so XAML-defined controls exist before any code touches them.
            InitializeComponent();
        }

    }
}
