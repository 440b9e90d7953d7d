/*
 * Lists the current customer's paid transactions, newest first and without pagination. Each
 * transaction is paired with that customer's own entry among its customer transactions, and
 * concrete views derive from this abstract class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    public abstract class PaymentsTakeAwayViewModel : BaseListViewModel<PaymentItem>
    {
        protected override bool WithPagination => false;
        public PaymentsTakeAwayViewModel()
        {
            PaymentService = DependencyService.Resolve<PaymentService>();
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
        }

        #region Behavior
        protected PaymentService PaymentService { get; }
        protected AuthenticationService AuthenticationService { get; }
        #endregion

        #region Protected function
        protected override async Task<PaginationResponse<List<PaymentItem>>> GetItems(RequestOptions requestOptions)
        {
            // The filter and sort are added to the caller's options before the request,
            // restricting results to TransactionType "1", ordered by BookingDate descending, with
            // child records included.
            requestOptions.FilterEqual("TransactionType", "1")
                .Sort("BookingDate", RequestOptions.SortEnum.Descending)
                .IncludeChild(true);

            var transaction = await PaymentService.GetAllForCustomer(requestOptions);

           // Status filtering happens after the fetch, so fewer items than were returned may
           // remain.
           transaction.Data = transaction.Data.Where(t => t.TransactionStatus == Transaction.TransactionStatusEnum.Paid).ToList();
           var res = new List<PaymentItem>();
            foreach (var tr in transaction.Data)
            {
                // CustomerTransaction is null when no entry matches
                // AuthenticationService.CustomerId.
                res.Add(new PaymentItem
                {
                    Transaction = tr,
                    CustomerTransaction = tr.CustomerTransactions.FirstOrDefault(t => t.CustomerId == AuthenticationService.CustomerId)
                });
            }

            // Only Data is filled, which matches WithPagination being false.
            return new PaginationResponse<List<PaymentItem>>
            {
                Data = res
            };
        }

     

        #endregion

    }
}
