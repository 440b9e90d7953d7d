/*
 * Extends the shared checkout step with a Proceed command and a leave prompt. Proceed sends the
 * payment session either to invoice-data entry or straight to payment. The prompt appears when the
 * base change check passes true. The same PaymentSession object goes forward as navigation data,
 * so the next page keeps working on that state.
 */
using JalsaLio.Mvvm.Payments;
using JalsaLio.Services;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Payments
{
    public class CheckoutTransactionViewModel : JalsaLio.Mvvm.Payments.CheckoutTransactionViewModel
    {
        private ICommand _proceed;

        public CheckoutTransactionViewModel()
        {
            Proceed = new Command(async () => { await DoProceed();});
        }

        public ICommand Proceed
        {
            get => _proceed;
            set
            {
                // Setting the same command again raises no PropertyChanged, so bindings are not
                // refreshed for nothing.
                if (Equals(_proceed, value)) return;
                _proceed = value;
                RaisePropertyChanged(nameof(Proceed));
            }
        }

        /// <summary>
        /// Goes to invoice details first when the session asks for an invoice, otherwise straight
        /// to payment.
        /// </summary>
        private async Task DoProceed()
        {
            if (PaymentSession.RequestInvoice)
            {
                await
                    NavigationService.NavigateToAsync<ChooseInvoiceDataViewModel>(PaymentSession);
            }
            else
            {
                await NavigationService.NavigateToAsync<PayTransactionViewModel>(PaymentSession);
            }
        }

        /// <summary>
        /// When result is true, asks whether to leave; confirming navigates back, declining stays
        /// on this page.
        /// </summary>
        protected override async Task OnCheckChanges(bool result)
        {
            // The base handling runs first, and the prompt then depends only on the flag passed
            // in.
            await base.OnCheckChanges(result);

            if (result)
            {
                string message = Session.GetLabel("CHECKOUT_TRANSACTION_CHANGES_MESSAGE");
                string yes = Session.GetLabel("CHECKOUT_TRANSACTION_CHANGES_YES");
                string no = Session.GetLabel("CHECKOUT_TRANSACTION_CHANGES_NO");

                // Declining has no callback, so the alert closes and nothing else happens.
                await AlertService.Show(AlertType.Confirm, message, showTwoButtons: true,
                    accept: async () =>
                    {
                        await NavigationService.NavigateBackAsync();
                    },
                    acceptTitle: yes,
                    declineTitle: no);
            }
        }
    }
}
