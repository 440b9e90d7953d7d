/*
 * Extends the partial Survey entity: it links a survey to a store, an external id, the moment it
 * applies to and a URL. Each setter returns on an equal value and otherwise raises Changing,
 * writes the field and raises Changed. Strings are compared ordinally, so a difference only in
 * letter case counts as a change.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Survey.Entities
{
    public partial class Survey : RichEntity
    {
        /// <summary>
        /// Moments a survey can apply to. An unset moment field holds the first member, so a new
        /// Survey starts at Booking.
        /// </summary>
        public enum MomentEnum
        {
            Booking,
            Table,
            TakeAway
        }

        private Guid surveyId;

        public Guid SurveyId
        {
            get => this.surveyId;
            set
            {
                if (this.surveyId == value)
                {
                    return;
                }

                this.OnPropertyChanging("SurveyId");
                this.surveyId = value;
                OnPropertyChanged(Entities.Survey.Props.SurveyId);
            }
        }

        private Guid storeId;

        public Guid StoreId
        {
            get => this.storeId;
            set
            {
                if (this.storeId == value)
                {
                    return;
                }

                this.OnPropertyChanging("StoreId");
                this.storeId = value;
                OnPropertyChanged(Entities.Survey.Props.StoreId);
            }
        }

        private string externalId;

        public string ExternalId
        {
            get => this.externalId;
            set
            {
                // Ordinal comparison treats two nulls as equal and "abc" against "ABC" as
                // different, so the second is stored and notified.
                if (string.Equals(this.externalId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.OnPropertyChanging("ExternalId");
                this.externalId = value;
                OnPropertyChanged(Entities.Survey.Props.ExternalId);
            }
        }

        private MomentEnum moment;

        public MomentEnum Moment
        {
            get => this.moment;
            set
            {
                if (this.moment == value)
                {
                    return;
                }

                this.OnPropertyChanging("Moment");
                this.moment = value;
                OnPropertyChanged(Entities.Survey.Props.Moment);
            }
        }

        private string url;

        public string Url
        {
            get => this.url;
            set
            {
                // Same ordinal rule as ExternalId. A URL differing only in case is stored and
                // announced.
                if (string.Equals(this.url, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.OnPropertyChanging("Url");
                this.url = value;
                OnPropertyChanged(Entities.Survey.Props.Url);
            }
        }
    }
}
