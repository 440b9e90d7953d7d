/*
 * Code-behind for a XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway {
    public partial class CheckoutTakeAwayPage : BasePage {
        public CheckoutTakeAwayPage() {
            // Builds the controls declared in the paired XAML.
            this.InitializeComponent();
        }
    }
}
