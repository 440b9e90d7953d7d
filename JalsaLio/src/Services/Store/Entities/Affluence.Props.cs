namespace JalsaLio.Services.Store.Entities
{
    public partial class Affluence
    {
        /// <summary>
        /// Names of the properties Affluence raises PropertyChanged for.
        /// </summary>
        public static class Props
        {
            public const string Slots = nameof(Affluence.Slots);
            public const string StoreServices = nameof(Affluence.StoreServices);
        }
    }
}
