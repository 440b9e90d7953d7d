/*
 * Configures the take-away cart page by returning fixed base-page flags (sidebar, header and nav
 * bar off, going back stopped) and ExitOrder as its burger-menu type.
 */
using System.ComponentModel;
using JalsaLio.Services.Payment.Entities;
using Syncfusion.SfNumericUpDown.XForms;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartTakeAwayPage : BasePage
    {
        public override bool HaveSidebar => false;
        public override bool HaveHeader => false;
        public override bool HaveNavBar => false;

        public override bool StopGoBack => true;

        public CartTakeAwayPage()
        {
            // Builds the controls declared in the page's XAML, which is compiled ahead of time
            // because of the attribute on the class.
            InitializeComponent();
        }
        
        public override NavBarMenuType BurgerMenuHandler()
        {
            // Always returns this one value, whatever the cart's state.
            return NavBarMenuType.ExitOrder;
        }
    }
}
