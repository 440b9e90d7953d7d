/*
 * Payload of a transaction-paid notification, including whether the payment covered it in full.
 */
using System;

namespace JalsaLio.Services.Notification.Entities
{
    public class TransactionPayed
    {
        public Guid TransactionId { get; set; }
        public Guid CustomerId { get; set; }
        public bool PaidInFull { get; set; }
    }
}
