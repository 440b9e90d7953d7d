/*
 * Carries the result given to the Pay callback: validity and cancel flags, an error object,
 * transaction details and extra string parameters.
 */
using System.Collections.Generic;

namespace XPaySDK.Forms
{
    public class ZenrozoResponse
    {
        private string mac;

        private string alias;

        private string currency;

        /// <summary>
        /// Mac, Alias and Currency are write-only; nothing here reads their stored values back.
        /// </summary>
        public string Mac { set { mac = value; } }

        public bool IsValid { get; set; }

        public bool IsCanceled { get; set; }

        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public Dictionary<string, string> ExtraParameters { get; set; }

        public ZenrozoError Error { get; set; }

        public string Alias { set { alias = value; } }

        public int Amount { get; set; }

        public string CodTrans { get; set; }

        public string Currency { set { currency = value; } }

        public string Brand { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }

        public string CodAuth { get; set; }
    }
}
