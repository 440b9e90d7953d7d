/*
 * Uses the shared payment view model unchanged under this app's namespace.
 */
namespace Galdadex.Mvvm.Payments
{
	public class PaymentViewModel : JalsaLio.Mvvm.Payments.PaymentViewModel
	{
	}
}
