/*
 * Base view model that, after its base initialization, loads the customer's invoice data records
 * and warns when any record has both Pec and Sdi empty. The alert lets the user continue or choose
 * to update, which calls the overridable OpenInvoicePage. Load failures go to OnShowError.
 */
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Payment;
using JalsaLio.Services.InvoiceData;
using JalsaLio.Services.InvoiceData.Entities;

using Xamarin.Forms;

namespace JalsaLio.Mvvm.Payments
{
    public abstract class SearchTransactionViewModel : BaseViewModel
    {
        private readonly InvoiceDataService _invoiceDataService;

        protected PaymentService PaymentService { get; }

        public SearchTransactionViewModel()
        {
            PaymentService = DependencyService.Resolve<PaymentService>();
            _invoiceDataService = DependencyService.Resolve<InvoiceDataService>();
        }

        public override async Task InitializeAsync() 
        {
            await base.InitializeAsync();
            await this.CheckInvoiceData();
        }

        private async Task CheckInvoiceData()
        {
            try 
            {
                var response = await _invoiceDataService.GetAllForCustomer(new RequestOptions());
                
                // The result is null only when Data is null, and that case is treated like having
                // no incomplete record. Example: with one record holding only a Pec and another
                // holding neither, the result is true and the alert is shown.
                var invoiceData = response.Data?.Any(x => string.IsNullOrEmpty(x.Pec) && string.IsNullOrEmpty(x.Sdi));
                if (invoiceData != null && (bool)invoiceData)
                {
                    // ask if the user wants to continue, other wise navigate to page
                    await AlertService.Show(AlertType.Question, this.Session.GetLabel("INVOICES_INVALID_ALERT_MESSAGE"),
                    null, true,
                    async () => {await OpenInvoicePage();},
                    this.Session.GetLabel("INVOICES_INVALID_ALERT_UPDATE"),
                    null,
                    this.Session.GetLabel("INVOICES_INVALID_ALERT_CONTINUE"),
                    false, false, true);
                }
            }
            catch (System.Exception e) 
            {
                await this.OnShowError(e);
            }
        }

      /// <summary>
      /// The default does nothing, so choosing update has no effect unless a subclass overrides
      /// this.
      /// </summary>
      protected virtual Task OpenInvoicePage()
      {
          return Task.CompletedTask;
      }

    }
}
