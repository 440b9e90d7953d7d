/*
 * Extends the base customer card picker with three additions: a command that asks
 * PaymentsManagedService to add a new card to the Items list, an item size derived from the main
 * page width, and a selection handler that returns to the previous page.
 */
using JalsaLio.Mvvm.TakeAway;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using Galdadex.Services;
using JalsaLio.Services.PaymentCard.Entities;

namespace Galdadex.Mvvm.TakeAway
{
    public class ChooseCustomerCardTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.ChooseCustomerCardTakeAwayViewModel
    {
        #region Services
        private readonly PaymentsManagedService _paymentsManagedService;
        #endregion

        #region Public properties

        public double ItemSize { get; }
        #endregion

        #region Commands

        public ICommand Add { get; }
        #endregion

        #region Constructor
        public ChooseCustomerCardTakeAwayViewModel()
        {
            _paymentsManagedService = DependencyService.Resolve<PaymentsManagedService>();

            Add = new Command(DoAdd);

            // Computed once, at construction, from the main page width: 40 units are taken off,
            // 60% of the rest is kept and 40 is added back, e.g. a width of 400 gives 360 * 0.6 +
            // 40 = 256.
            ItemSize = (Application.Current.MainPage.Width - 40) * 0.6 + 40;
        }
        #endregion

        #region Commands
        private void DoAdd()
        {
            _paymentsManagedService.AddCard(Items);
        }
        #endregion

        #region Protected methods
        protected override async Task OnItemSelected(CustomerCard item)
        {
            await NavigationService.NavigateBackAsync();
        }
        #endregion
    }
}
