namespace JalsaLio.Services.Survey.Entities
{
    public partial class Survey
    {
        /// <summary>
        /// Names of the properties Survey raises PropertyChanged for.
        /// </summary>
        public static class Props
        {
            public const string ExternalId = nameof(Survey.ExternalId);
            public const string Moment = nameof(Survey.Moment);
            public const string StoreId = nameof(Survey.StoreId);
            public const string SurveyId = nameof(Survey.SurveyId);
            public const string Url = nameof(Survey.Url);
        }
    }
}
