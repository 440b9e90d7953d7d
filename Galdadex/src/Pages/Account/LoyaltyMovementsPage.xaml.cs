/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoyaltyMovementsPage : BasePage
    {
        public LoyaltyMovementsPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
