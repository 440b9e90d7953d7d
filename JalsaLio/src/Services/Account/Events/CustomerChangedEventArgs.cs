/*
 * Event data for CustomerChanged, carrying the customer, loyalty transaction and loyalty values;
 * AccountService sets all three to null when logged out.
 */
using System;
using JalsaLio.Services.Loyalty.Entities;

namespace JalsaLio.Services.Account.Events
{
    public class CustomerChangedEventArgs : EventArgs
    {
        public Customer.Entities.Customer Customer { get; set; }

        public LoyaltyTransaction LoyaltyTransaction { get; set; }

        public Loyalty.Entities.Loyalty Loyalty { get; set; }
    }
}
