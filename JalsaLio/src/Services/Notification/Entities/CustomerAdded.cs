/*
 * Payload of a new-user notification, naming the transaction and customer added.
 */
using System;

namespace JalsaLio.Services.Notification.Entities
{
    public class CustomerAdded
    {
        public Guid TransactionId { get; set; }
        public Guid CustomerId { get; set; }
    }
}
