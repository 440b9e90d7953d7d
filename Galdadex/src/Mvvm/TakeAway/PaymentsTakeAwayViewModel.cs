/*
 * Opens the payment detail page for a tapped take-away payment, passing the whole Items list
 * together with the chosen item, so the detail page gets the list as well as the selection.
 */
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Mvvm.Payments.Entities;
using System.Threading.Tasks;

namespace Galdadex.Mvvm.TakeAway
{
    public class PaymentsTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.PaymentsTakeAwayViewModel
    {
        #region Commands and Command handlers

        protected override async Task OnItemSelected(PaymentItem item)
        {
            await NavigationService.NavigateToAsync<Payments.PaymentViewModel>(new ShowArgs<PaymentItem>(this.Items, item));
        }
        #endregion
    }
}
