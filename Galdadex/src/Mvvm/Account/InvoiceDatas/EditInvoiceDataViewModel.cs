/*
 * Goes back to the previous page after an invoice data record is saved or deleted. Before a
 * delete, it asks the user to confirm with a question alert that uses a localized message.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services;
using JalsaLio.Services.InvoiceData.Entities;

namespace Galdadex.Mvvm.Account.InvoiceDatas
{
    public class EditInvoiceDataViewModel : JalsaLio.Mvvm.InvoiceDatas.EditInvoiceDataViewModel
    {
        protected override async Task OnSaved()
        {
            await NavigationService.NavigateBackAsync();
        }
        protected override async Task OnDeleted()
        {
            await NavigationService.NavigateBackAsync();
        }
        protected override async Task OnAskDeleteConfirm(Action<bool> resultAction)
        {
            var message = Session.GetLabel("INVOICE_DATA_EDIT_DELETE_CONFIRM_MESSAGE");

            // resultAction is only ever called with true, and only from the alert's callback.
            // Nothing here passes false.
            await AlertService.Show(AlertType.Question, message, null, true, () =>
            {
                resultAction.Invoke(true);
            });
        }
    }
}
