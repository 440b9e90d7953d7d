/*
 * Extends the base card picker with an Add command that hands the current card list to the
 * payments managed service. Selecting a card navigates straight back to the previous page.
 */
using JalsaLio.Services.PaymentCard.Entities;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdadex.Services;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Payments
{
    public class ChooseCustomerCardViewModel : JalsaLio.Mvvm.Payments.ChooseCustomerCardViewModel
    {
        private readonly PaymentsManagedService _paymentsManagedService;

        public ChooseCustomerCardViewModel()
        {
            _paymentsManagedService = DependencyService.Resolve<PaymentsManagedService>();

            Add = new Command(DoAdd);

            // Sized from the main page width when the view model is built. For example, a width of
            // 400 gives (400 - 40) * 0.6 + 40 = 256.
            ItemSize = (Application.Current.MainPage.Width - 40) * .6 + 40;
        }

        public double ItemSize { get; }
        public ICommand Add { get; }

        private void DoAdd()
        {
            _paymentsManagedService.AddCard(Items);
        }

        protected override async Task OnItemSelected(CustomerCard item)
        {
            await NavigationService.NavigateBackAsync();
        }
    }
}
