/*
 * Adds a command that flips the ContactMe flag. After a support message is sent, it shows a
 * localized success alert and then goes back to the previous page.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services;
using JalsaLio.Services.Customer.Entities;
using JalsaLio.Services.InvoiceData.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account
{
	public class SupportViewModel : JalsaLio.Mvvm.SupportViewModel
	{
		public SupportViewModel()
		{
			ToggleContactMe = new Command(DoToggleContactMe);
		}

		public ICommand ToggleContactMe { get; }

		private void DoToggleContactMe()
		{
			ContactMe = !ContactMe;
		}

		public override async Task Sent()
		{
			await AlertService.Show(AlertType.Information, Session.GetLabel("SUPPORT_SUCCESS_MESSAGE"));
			// The alert is awaited first, so going back waits until the alert call has finished.
			await NavigationService.NavigateBackAsync();
		}
	}
}
