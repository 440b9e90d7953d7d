/*
 * Code-behind for a Xamarin.Forms page derived from BasePage.
 */
using Xamarin.Forms;

namespace Galdadex.Pages
{
    public partial class ScanPage : global::Galdadex.Pages.BasePage
    {
        public ScanPage()
        {
            // Loads the paired XAML layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
