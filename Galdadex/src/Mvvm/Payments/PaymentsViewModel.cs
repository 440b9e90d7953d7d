/*
 * Opens the payment detail screen for a tapped payment, passing the full item list along with the
 * chosen item.
 */
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Mvvm.Payments.Entities;

namespace Galdadex.Mvvm.Payments
{
	public class PaymentsViewModel : JalsaLio.Mvvm.Payments.PaymentsViewModel
	{
		protected override async Task OnItemSelected(JalsaLio.Mvvm.Payments.Entities.PaymentItem item)
		{
			await NavigationService.NavigateToAsync<PaymentViewModel>(new ShowArgs<PaymentItem>(Items, item));
		}
	}
}
