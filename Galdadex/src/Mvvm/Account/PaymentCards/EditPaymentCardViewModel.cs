/*
 * Goes back to the previous page after a payment card is deleted. Before the delete, it asks the
 * user to confirm with a question alert that uses a localized message.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Services.PaymentCard.Entities;

namespace Galdadex.Mvvm.Account.PaymentCards
{
    public class EditPaymentCardViewModel : JalsaLio.Mvvm.PaymentCards.EditPaymentCardViewModel
    {
        protected override async Task OnDeleted()
        {
            await NavigationService.NavigateBackAsync();
        }
        protected override async Task OnAskDeleteConfirm(Action<bool> resultAction)
        {
            var message = Session.GetLabel("PAYMENT_EDIT_DELETE_CONFIRM_MESSAGE");

            // resultAction is only ever called with true, and only from the alert's callback.
            await AlertService.Show(JalsaLio.Services.AlertType.Question, message, null, true, () =>
            {
                resultAction.Invoke(true);
            });
        }
    }
}
