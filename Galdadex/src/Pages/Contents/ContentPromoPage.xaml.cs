/*
 * Code-behind for a compiled XAML page that only loads its markup, adding no behavior beyond
 * BasePage.
 */
using JalsaLio.Mvvm.Contents;
using JalsaLio.Extensions;
using Xamarin.Forms;
using Galdadex.Mvvm.Contents;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContentPromoPage : BasePage
	{
        public ContentPromoPage()
		{
			// Builds the controls declared in the page's XAML; elements named there are null
			// before this runs.
			InitializeComponent();
		}
	}
}
