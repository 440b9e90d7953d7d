/*
 * Lets Shell navigation pass an IsReservation query value through the page into its view model.
 */
using System.Runtime.CompilerServices;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[QueryProperty(nameof(IsReservation), nameof(IsReservation))]
	public partial class WelcomePage : BasePage
	{
		public bool IsReservation
		{
			// Reads false whenever VM is not a WelcomeViewModel.
			get => (VM as WelcomeViewModel)?.IsReservation ?? false;
			// Needs VM to already be a WelcomeViewModel.
			set => (VM as WelcomeViewModel).IsReservation = value;
		}
	}
}
