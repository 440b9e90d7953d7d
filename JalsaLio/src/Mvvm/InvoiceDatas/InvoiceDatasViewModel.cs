/*
 * Lists the customer's invoice-data records. It passes the list's request options straight to
 * InvoiceDataService.GetAllForCustomer and returns its paginated response unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.InvoiceData;
using JalsaLio.Services.InvoiceData.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.InvoiceDatas
{
    public abstract class InvoiceDatasViewModel : BaseListViewModel<CustomerInvoiceData>
    {
        public InvoiceDatasViewModel()
        {
            InvoiceDataService = DependencyService.Resolve<InvoiceDataService>();
        }

        protected InvoiceDataService InvoiceDataService { get; }

        protected override async Task<PaginationResponse<List<CustomerInvoiceData>>> GetItems(RequestOptions requestOptions)
        {
            return await InvoiceDataService.GetAllForCustomer(requestOptions);
        }
    }
}
