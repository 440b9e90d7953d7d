/*
 * Request body for adding or removing one item in a take-away transaction, with its details and
 * description.
 */
using System;
using System.Collections.Generic;
using JalsaLio.Services.Payment.Entities;

namespace JalsaLio.Services.TakeAway.Entities
{
    public class TakeAwayItem
    {
        public string ItemId { get; set; }

        public Guid TransactionId { get; set; }

        public List<ItemDetail> ItemDetails { get; set; }

        public string Description { get; set; }
    }
}
