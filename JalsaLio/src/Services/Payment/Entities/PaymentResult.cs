/*
 * Carries the fields reported back for a payment as plain auto-properties with no change
 * notification. The date and the two integer codes are nullable, so a field absent from the result
 * stays null instead of defaulting to zero or DateTime.MinValue.
 */
using JalsaLio.Common.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// Represent a Payment Result Entity
    /// </summary>
    public class PaymentResult
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public PaymentResult() : base()
        {
        }

        #endregion

        #region Data
        public String ShortTransactionCode { get; set; }
        public DateTime? TransactionDate { get; set; }
        public String CodAuth { get; set; }
        public String CodiceConvenzione { get; set; }
        public String TipoTransazione { get; set; }
        public String Regione { get; set; }
        public String Nazionalita { get; set; }
        public Int32? CodiceEsito { get; set; }
        public Int32? CodiceErrore { get; set; }
        #endregion
    }//PaymentResult
}
