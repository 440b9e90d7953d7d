/*
 * Response shape for InvoiceDataService.CheckVat: country, number, request time, validity flag,
 * and registered name and address.
 */
using System;

namespace JalsaLio.Services.InvoiceData.Entities
{
    public class Vat
    {
        public string CountryCode { get; set; }
        public string VatNumber { get; set; }
        public DateTime RequestDate { get; set; }
        public bool Valid { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
