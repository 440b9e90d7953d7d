/*
 * Plain per-brand consent record with auto-properties and no change notification.
 */
using System;

namespace JalsaLio.Services.Customer.Entities
{
    public class CustomerBrand
    {
        public Guid CustomerId { get; set; }
        public Guid BrandId { get; set; }
        public bool ConsentProgram { get; set; }
        public bool ConsentTreatment { get; set; }
        public bool ConsentAdvertising { get; set; }
    }
}
