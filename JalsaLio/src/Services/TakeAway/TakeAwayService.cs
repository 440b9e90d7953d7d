/*
 * Client for the take-away flow on the payment service. It creates a transaction for a store and
 * booking date, moves its booking date, adds and removes items, computes the loyalty discount,
 * checks out, records a card payment, sends the receipt and deletes. Every call targets a path
 * under transaction/takeAway, and the calls after Create identify the transaction by the id of the
 * transaction Create returns. Dates go in the sortable "s" format, yyyy-MM-ddTHH:mm:ss.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Helpers;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.TakeAway.Entities;
using Xamarin.Forms;

using PaymentTransaction = JalsaLio.Services.Payment.Entities.Transaction;

namespace JalsaLio.Services.TakeAway
{
    public class TakeAwayService : CrudService<PaymentTransaction>
    {
        protected override string Endpoint => Endpoints.PaymentService;

        protected override string Entity => "transaction";

        protected override bool FilterBrand => true;

        public async Task<PaymentTransaction> Create(Guid storeId, DateTime bookingDate)
        {
            // The brand id comes from the registered Options instance, not from a parameter, so
            // every created transaction uses the app's configured brand.
            var options = DependencyService.Resolve<Options>();

            return await this.Post<PaymentTransaction>(
                $"transaction/takeAway/create?brandId={options.BrandId}&storeId={storeId}&bookingDate={bookingDate:s}");
        }

        public async Task<PaymentTransaction> Update(Guid transactionId, DateTime bookingDate)
        {
            return await this.Post<PaymentTransaction>(
                $"transaction/takeAway/update?transactionId={transactionId}&bookingDate={bookingDate:s}");
        }

        public async Task<PaymentTransaction> Checkout(TakeAwayCheckout takeAwayCheckout)
        {
            return await this.Post<PaymentTransaction>(
                $"transaction/takeAway/checkout",
                model: takeAwayCheckout);
        }

        public async Task AddItem(TakeAwayItem item, int quantity)
        {
            // The quantity travels in the query string and the item in the body. AddItems instead
            // carries a quantity on each line.
            await this.Post($"transaction/takeAway/addItem?quantity={quantity}", model: item);
        }

        public async Task AddItems(TakeAwayItems items)
        {
            await this.Post($"transaction/takeAway/addItems", model: items);
        }

        public async Task RemoveItem(TakeAwayItem item)
        {
            await this.Post("transaction/takeAway/removeItem", model: item);
        }

        public async Task<TakeAwayDiscountLoyalty> CalculateDiscount(Guid transactionId)
        {
            return await this.Get<TakeAwayDiscountLoyalty>(
                $"transaction/takeAway/calculateDiscount?transactionId={transactionId}");
        }

        public async Task Delete(Guid storeId, Guid transactionId, bool deleteTransaction)
        {
            // The bool is written as True or False in the query string.
            await this.Post(
                $"transaction/takeAway/delete?transactionId={transactionId}&storeId={storeId}&deleteTransaction={deleteTransaction}");
        }

        public async Task RegisterPayment(Guid transactionId, Guid cardTransactionId, PaymentResult paymentResult)
        {
            // Both ids are path segments, with the payment result sent as the body.
            await this.Post($"transaction/takeAway/registerPayment/{transactionId}/{cardTransactionId}",
                model: paymentResult);
        }

        public async Task SendReceipt(Guid transactionId)
        {
            // With ?. an unregistered service yields a null customer id, which interpolates as
            // empty and leaves the last path segment blank.
            var customerId = DependencyService.Resolve<AuthenticationService>()?.CustomerId;
            await this.Post($"transaction/takeAway/sendReceipt/{transactionId}/{customerId}");
        }
    }
}
