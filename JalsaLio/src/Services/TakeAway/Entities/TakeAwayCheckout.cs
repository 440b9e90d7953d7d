/*
 * Checkout request body carrying the transaction id, a list of barcode strings and whether to
 * apply the loyalty discount.
 */
using System;
using System.Collections.Generic;
using JalsaLio.Common;
using Xamarin.Forms;

namespace JalsaLio.Services.TakeAway.Entities
{
    public class TakeAwayCheckout
    {
        public Guid TransactionId { get; set; }

        public List<string> Barcodes { get; set; }

        public bool UseLoyaltyDiscount { get; set; }
    }
}
