/*
 * Extends the base invoice-data picker with Add, Edit and Proceed commands that open the add page,
 * the edit page and the pay-transaction page. Edit and Proceed are enabled only while the payment
 * session holds invoice data. Both are re-checked every time the session raises a property change.
 * Tapping an item does nothing here. Instead, DoSelectionChanged marks each listed item as
 * selected or not, depending on whether it is the session's invoice data.
 */
using JalsaLio.Services.InvoiceData.Entities;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base.Entities;
using Galdadex.Mvvm.Account.InvoiceDatas;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Payments
{
    public class ChooseInvoiceDataViewModel : JalsaLio.Mvvm.Payments.ChooseInvoiceDataViewModel
    {
        public ICommand Add { get; }
        public ICommand Edit { get; }
        public ICommand Proceed { get; }

        public ChooseInvoiceDataViewModel()
        {
            Add = new Command(async () => { await DoAdd();});
            Edit = new Command(async () => { await DoEdit(); }, CanEdit);
            Proceed = new Command(async () => { await DoProceed(); }, CanDoProceed);
        }

        protected override void OnPaymentSessionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base handler runs first. The CanExecute checks then run again, so bound buttons
            // turn on once the session gains invoice data and turn off when it is cleared.
            base.OnPaymentSessionPropertyChanged(sender, e);

            (Proceed as Command)?.ChangeCanExecute();
            (Edit as Command)?.ChangeCanExecute();
        }

        private async Task DoAdd()
        {
            await NavigationService.NavigateToAsync<AddInvoiceDataViewModel>(new CreateArgs<CustomerInvoiceData>(Items));
        }

        private async Task DoEdit()
        {
            // Passes the full list together with the session's current invoice data as the entry
            // to edit.
            await NavigationService.NavigateToAsync<EditInvoiceDataViewModel>(new EditArgs<CustomerInvoiceData>(Items, PaymentSession.CustomerInvoiceData));
        }

        private async Task DoProceed()
        {
            await NavigationService.NavigateToAsync<PayTransactionViewModel>(PaymentSession);
        }

        private bool CanDoProceed()
        {
            return PaymentSession?.CustomerInvoiceData != null;
        }

        private bool CanEdit()
        {
            return PaymentSession?.CustomerInvoiceData != null;
        }

        protected override Task OnItemSelected(CustomerInvoiceData item)
        {
            // Completes at once without navigating, because selection effects are handled in
            // DoSelectionChanged.
            return Task.FromResult(true);
        }

        protected override Task DoSelectionChanged()
        {
            // When Items is null, there is nothing to mark and the task still completes.
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    // Marks only the items equal (by ==) to the session's invoice data as
                    // selected, and clears the flag on all the others.
                    item.IsSelected = PaymentSession.CustomerInvoiceData == item;
                }
            }

            return Task.FromResult(true);
        }
    }
}
