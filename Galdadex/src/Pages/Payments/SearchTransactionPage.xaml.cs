/*
 * Code-behind for a XAML-compiled page that adds no logic beyond loading its markup-defined
 * layout.
 */
using Galdadex.Mvvm.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchTransactionPage : BasePage
    {
        public SearchTransactionPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
