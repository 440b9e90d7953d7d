/*
 * Carries a transaction, the customer's transaction and a flag that PaymentViewModel uses to pick
 * its no-invoice message.
 */
using JalsaLio.Services.Payment.Entities;

namespace JalsaLio.Mvvm.Payments.Entities
{
    public class PaymentItem
    {
        public Transaction Transaction { get; set; }

        public CustomerTransaction CustomerTransaction { get; set; }

        public bool FromPayment { get; set; }
    }
}
