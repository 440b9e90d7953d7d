using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// Represent the Zenrozo payment configuration
    /// </summary>
    public class ZenrozoConfiguration
    {
        #region Constructors
        /// <summary>  
        /// Default constructor   
        /// </summary>  
        public ZenrozoConfiguration() : base()
        {
        }

        #endregion

        #region Data
        /// <summary>
        /// Settings for Zenrozo card payments. The secret is held as a plain string property, so it is
        /// included in any Newtonsoft.Json serialization of this object.
        /// </summary>
        public String ZenrozoPaymentAlias { get; set; }
        public String ZenrozoPaymentSecret { get; set; }
        /// <summary>
        /// Upper bound on payment attempts. When not set, it defaults to zero.
        /// </summary>
        public Int32 MaxPaymentAttempts { get; set; }
        #endregion
    }//ZenrozoConfiguration
}
