/*
 * Discount amount returned by CalculateDiscount, with a flag that is true only when the amount is
 * positive and the session has prepaid.
 */
using JalsaLio.Common;
using Xamarin.Forms;

namespace JalsaLio.Services.TakeAway.Entities
{
    public class TakeAwayDiscountLoyalty
    {
        public decimal DiscountLoyalty { get; set; }

        public bool HaveDiscountLoyalty
        {
            get
            {
                // Session is resolved again on every read of the flag.
                var session = DependencyService.Resolve<Session>();
                return this.DiscountLoyalty > decimal.Zero && session.HavePrepaid;
            }
        }
    }
}
