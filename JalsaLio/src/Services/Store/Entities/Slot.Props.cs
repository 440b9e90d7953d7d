namespace JalsaLio.Services.Store.Entities
{
    public partial class Slot
    {
        /// <summary>
        /// Names of the properties Slot raises PropertyChanged for.
        /// </summary>
        public static class Props
        {
            public const string Availability = nameof(Slot.Availability);
            public const string FromTime = nameof(Slot.FromTime);
            public const string FromTimeFormatted = nameof(Slot.FromTimeFormatted);
            public const string MaxCustomer = nameof(Slot.MaxCustomer);
            public const string StoreServiceId = nameof(Slot.StoreServiceId);
            public const string ToTime = nameof(Slot.ToTime);
        }
    }
}
