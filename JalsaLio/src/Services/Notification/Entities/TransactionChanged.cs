/*
 * Payload of an item-list-changed notification, naming only the affected transaction.
 */
using System;

namespace JalsaLio.Services.Notification.Entities
{
    public class TransactionChanged
    {
        public Guid TransactionId { get; set; }
    }
}
