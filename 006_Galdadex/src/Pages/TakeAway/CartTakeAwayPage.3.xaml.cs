using JalsaLio.Mvvm.Base;
using System.Runtime.CompilerServices;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
	[XamlFilePath("Pages/TakeAway/CartTakeAwayPage.xaml")]
	public partial class CartTakeAwayPage : BasePage
	{
	    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private BasePage BasePage;

	    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Galdadex.Components.GenericListView ProductsListView;

		
    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
    private void __InitComponentRuntime() {
        // The XAML must be loaded first: until it builds the element tree, the FindByName lookups
        // below have nothing to find and would return null.
        Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(CartTakeAwayPage));
        // These strings must match the x:Name values in the XAML, or the fields stay null.
        BasePage = this.FindByName<BasePage>("BasePage");
        ProductsListView = this.FindByName<Galdadex.Components.GenericListView>("ProductsListView");
    }
}
}
