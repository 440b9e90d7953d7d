/*
 * Batch add body: one transaction id and its list of item lines.
 */
using System;
using System.Collections.Generic;

namespace JalsaLio.Services.TakeAway.Entities
{
    public class TakeAwayItems
    {
        public Guid TransactionId { get; set; }
        public List<TakeAwayItemMulti> Items { get; set; }
    }
}
