/*
 * Page code-behind that only builds its interface from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Reservations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditReservationPage : BasePage
	{
		public EditReservationPage ()
		{
			// Creates the XAML-defined elements, so it must run before any named element is used.
			InitializeComponent();
		}
	}
}
