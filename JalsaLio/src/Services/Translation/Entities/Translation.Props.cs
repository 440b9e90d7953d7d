namespace JalsaLio.Services.Translation.Entities
{
    public partial class Translation
    {
        /// <summary>
        /// Names of the properties Translation raises PropertyChanged for.
        /// </summary>
        public static class Props
        {
            public const string TranslationId = nameof(Translation.TranslationId);
            public const string Value = nameof(Translation.Value);
        }
    }
}
