/*
 * Payload of a selected-item notification: a customer, a transaction and its items, with Selected
 * telling whether they were selected or deselected.
 */
using System;
using System.Collections.Generic;

namespace JalsaLio.Services.Notification.Entities
{
    public class ItemSelected
    {
        public Guid TransactionId { get; set; }
        public List<Guid> ItemIdList { get; set; }
        public Guid CustomerId { get; set; }
        public bool Selected { get; set; }
    }
}
