/*
 * Lists the customer's saved payment cards. It forwards the request options to
 * PaymentCardService.GetAllForCustomer and returns its paginated response as is.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.PaymentCard;
using JalsaLio.Services.PaymentCard.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.PaymentCards
{
    public abstract class PaymentCardsViewModel : BaseListViewModel<CustomerCard>
    {
        public PaymentCardsViewModel()
        {
            PaymentCardService = DependencyService.Resolve<PaymentCardService>();
        }

        protected PaymentCardService PaymentCardService { get; }

        protected override async Task<PaginationResponse<List<CustomerCard>>> GetItems(RequestOptions requestOptions)
        {
            return await PaymentCardService.GetAllForCustomer(requestOptions);
        }
    }
}
