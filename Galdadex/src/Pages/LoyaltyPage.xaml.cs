/*
 * Code-behind for a XAML page derived from BasePage; construction only loads its compiled markup.
 */
using Galdadex.Mvvm;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoyaltyPage : BasePage
    {
		public LoyaltyPage()
        {
			InitializeComponent();
		}
    }
}
