/*
 * Once a transaction is joined, opens its editor, then removes the last back-stack entry.
 */
using System.Threading.Tasks;

namespace Galdadex.Mvvm.Payments
{
	public class JoinTransactionViewModel : JalsaLio.Mvvm.Payments.JoinTransactionViewModel
	{
		protected override async Task OnJoined()
		{
			await NavigationService.NavigateToAsync<EditTransactionViewModel>(Transaction);
			await NavigationService.RemoveLastFromBackStackAsync();
		}
	}
}
