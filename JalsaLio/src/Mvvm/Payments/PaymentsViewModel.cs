/*
 * Lists the current customer's payments: each customer transaction from the server is paired with
 * its parent transaction in a PaymentItem, newest first, in one unpaged request.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Payments
{
	public abstract class PaymentsViewModel : BaseListViewModel<PaymentItem>
	{
		protected override bool WithPagination => false;

		public PaymentsViewModel()
		{
			PaymentService = DependencyService.Resolve<PaymentService>();
			AuthenticationService = DependencyService.Resolve<AuthenticationService>();
		}

		protected PaymentService PaymentService { get; }
		protected AuthenticationService AuthenticationService { get; }

		protected override async Task<PaginationResponse<List<PaymentItem>>> GetItems(RequestOptions requestOptions)
		{
			// Filters, the Created sort and IncludeChild are added to the incoming options before
			// the call; each row then takes its Transaction from customerTransaction.Transaction.
			requestOptions.FilterEqual("TransactionType", "0")
				.Sort("Created", RequestOptions.SortEnum.Descending)
				.FilterEqual("CustomerTransactionStatus", "1")
				.IncludeChild(true);

			var list = await PaymentService.GetAllTransactionForCustomer(requestOptions);
			var paymentItems = new List<PaymentItem>();
			foreach (var customerTransaction in list.Data)
				paymentItems.Add(new PaymentItem { CustomerTransaction = customerTransaction, Transaction = customerTransaction.Transaction });

			// With WithPagination false only Data is filled; no paging fields are set.
			return new PaginationResponse<List<PaymentItem>> { Data = paymentItems };
		}
	}
}
