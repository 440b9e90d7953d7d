/*
 * Holds a loyalty discount amount and works out whether it applies from that amount and a prepaid
 * flag on the shared Session.
 */
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Article.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using Xamarin.Forms;

namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// Represent a Table Loyalty Discount Entity
    /// </summary>
    public class TableDiscountLoyalty
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public TableDiscountLoyalty()
        {
        }
        #endregion

        #region Data
        public Decimal DiscountLoyalty { get; set; }
        #endregion

        #region Computed Properties
        public Boolean HaveDiscountLoyalty
        {
            get
            {
                // The Session is resolved from the Xamarin.Forms DependencyService on every read.
                // The result is true only for an amount above zero while HavePrepaid is set, so 0
                // or a negative amount gives false.
                Session session = DependencyService.Resolve<Session>();
                return DiscountLoyalty > 0 && session.HavePrepaid;
            }
        }
        #endregion
    }//TableDiscountLoyalty
}
