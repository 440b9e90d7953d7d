/*
 * One line of a batch add, carrying its own quantity; TakeAwayItems sends a list of these.
 */
using System.Collections.Generic;
using JalsaLio.Services.Payment.Entities;

namespace JalsaLio.Services.TakeAway.Entities
{
    public class TakeAwayItemMulti
    {
        public string ItemId { get; set; }

        public List<ItemDetail> ItemDetails { get; set; }

        public string Description { get; set; }

        public int Quantity { get; set; }
    }
}
