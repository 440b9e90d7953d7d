/*
 * Goes back to the previous page once a new invoice data record has been added.
 */
using System.Threading.Tasks;

namespace Galdadex.Mvvm.Account.InvoiceDatas
{
    public class AddInvoiceDataViewModel : JalsaLio.Mvvm.InvoiceDatas.AddInvoiceDataViewModel
    {
        protected override async Task OnAdded()
        {
            await NavigationService.NavigateBackAsync();
        }
    }
}
