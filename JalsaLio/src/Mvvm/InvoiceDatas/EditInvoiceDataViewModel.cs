/*
 * Edits or deletes one existing invoice-data record of the customer. After the base preparation,
 * the same-as-VAT flag is derived from the stored values. Saving updates the record and then
 * reloads it by ID, so the returned item is the copy that GetAllForCustomer returns.
 */
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.InvoiceData;
using JalsaLio.Services.InvoiceData.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.InvoiceDatas
{
    public abstract class EditInvoiceDataViewModel : BaseEditViewModel<CustomerInvoiceData>
    {
        public EditInvoiceDataViewModel()
        {
            InvoiceDataService = DependencyService.Resolve<InvoiceDataService>();
        }

        protected InvoiceDataService InvoiceDataService { get; }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            if (Item != null)
            {
                // Recomputed on each prepare: true when Vat and FiscalCode are equal strings,
                // including when both are null.
                Item.IsVatSameFiscalCode = Item.Vat == Item.FiscalCode;
            }
        }

        protected override async Task DeleteItem(CustomerInvoiceData item)
        {
            await InvoiceDataService.DeleteForCustomer(item.CustomerInvoiceDataId);
        }

        protected override async Task<CustomerInvoiceData> SaveItem(CustomerInvoiceData item)
        {
            if (item.IsVatSameFiscalCode)
            {
                item.FiscalCode = item.Vat;
            }

            await InvoiceDataService.UpdateForCustomer(item.CustomerInvoiceDataId, item);

            // Re-read with an equality filter on the record's ID; if nothing comes back,
            // FirstOrDefault makes the result null.
            var result = await InvoiceDataService.GetAllForCustomer(
                new RequestOptions().FilterEqual("customerInvoiceDataId", item.CustomerInvoiceDataId.ToString()));

            return result.Data.FirstOrDefault();
        }
    }
}
