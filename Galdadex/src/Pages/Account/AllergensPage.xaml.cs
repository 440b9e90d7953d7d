/*
 * Code-behind for a compiled XAML page derived from BasePage that only builds its layout.
 */
using Galdadex.Mvvm.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllergensPage : BasePage
    {
        public AllergensPage()
        {
            // Builds the XAML-declared elements, so named controls exist only after this call.
            InitializeComponent();
        }
    }
}
