/*
 * Xamarin.Forms page code-behind whose only work is building its compiled XAML layout.
 */
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PasswordRecoveryPage : BasePage
	{
		public PasswordRecoveryPage()
		{
			InitializeComponent();
		}
	}
}
