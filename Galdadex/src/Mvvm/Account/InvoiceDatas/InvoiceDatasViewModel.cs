/*
 * Lists the customer's invoice data records. The Add command opens the add page, and tapping a
 * record opens the edit page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.InvoiceData.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account.InvoiceDatas
{
	public class InvoiceDatasViewModel : JalsaLio.Mvvm.InvoiceDatas.InvoiceDatasViewModel
	{
		public InvoiceDatasViewModel()
		{
			Add = new Command(DoAdd);
		}

		public ICommand Add { get; }

		private async void DoAdd()
		{
			// CreateArgs carries the current Items, so the add page works on the same collection
			// this list shows.
			await NavigationService.NavigateToAsync<AddInvoiceDataViewModel>(new CreateArgs<CustomerInvoiceData>(Items));
		}

		protected override async Task OnItemSelected(CustomerInvoiceData item)
		{
			// EditArgs carries both the list and the tapped record.
			await NavigationService.NavigateToAsync<EditInvoiceDataViewModel>(new EditArgs<CustomerInvoiceData>(Items, item));
		}
	}
}
