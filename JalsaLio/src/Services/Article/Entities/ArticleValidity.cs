/*
 * Validity window for an article, held as separate from/to dates and from/to times, all typed
 * DateTime. Every setter skips equal values; otherwise it raises OnPropertyChanging, stores the
 * value and raises OnPropertyChanged.
 */
using System;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleValidity : Common.Entities.RichEntity
    {
        private Guid _articleValidityId;
        private Guid _articleId;
        private DateTime _fromDate;
        private DateTime _toDate;
        private DateTime _fromTime;
        private DateTime _toTime;

        public Guid ArticleValidityId
        {
            get => _articleValidityId;
            set
            {
                // Assigning the same id again returns early and raises neither event.
                if (_articleValidityId == value) return;
                OnPropertyChanging(nameof(ArticleValidityId));
                _articleValidityId = value;
                OnPropertyChanged();
            }
        }

        public Guid ArticleId
        {
            get => _articleId;
            set
            {
                if (_articleId == value) return;
                OnPropertyChanging(nameof(ArticleId));
                _articleId = value;
                OnPropertyChanged();
            }
        }

        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so a local and a UTC value
                // with the same ticks count as equal and do not notify.
                if (DateTime.Equals(_fromDate, value)) return;
                OnPropertyChanging(nameof(FromDate));
                _fromDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                if (DateTime.Equals(_toDate, value)) return;
                OnPropertyChanging(nameof(ToDate));
                _toDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime FromTime
        {
            get => _fromTime;
            set
            {
                // Time fields are full DateTime values, so two values with the same clock time on
                // different dates count as different and notify.
                if (DateTime.Equals(_fromTime, value)) return;
                OnPropertyChanging(nameof(FromTime));
                _fromTime = value;
                OnPropertyChanged();
            }
        }

        public DateTime ToTime
        {
            get => _toTime;
            set
            {
                if (DateTime.Equals(_toTime, value)) return;
                OnPropertyChanging(nameof(ToTime));
                _toTime = value;
                OnPropertyChanged();
            }
        }
    }
}
