/*
 * Lists the saved payment cards. Add passes the current Items to a payments service that is
 * resolved once, and tapping a card opens the edit page with the list and that card.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.PaymentCard.Entities;
using Galdadex.Services;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account.PaymentCards
{
	public class PaymentCardsViewModel : JalsaLio.Mvvm.PaymentCards.PaymentCardsViewModel
	{
		private readonly PaymentsManagedService _paymentsManagedService;

		public PaymentCardsViewModel()
		{
			_paymentsManagedService = DependencyService.Resolve<PaymentsManagedService>();

			Add = new Command(DoAdd);
		}

		public ICommand Add { get; }

		private void DoAdd()
		{
			// The adding flow belongs to the service rather than to a navigation from here. It
			// gets Items, so it can work on the same collection.
			_paymentsManagedService.AddCard(Items);
		}

		protected override async Task OnItemSelected(CustomerCard item)
		{
			await NavigationService.NavigateToAsync<EditPaymentCardViewModel>(new EditArgs<CustomerCard>(Items, item));
		}
	}
}
