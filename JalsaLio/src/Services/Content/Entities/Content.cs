/*
 * Models a news, event, promotion or service entry with its texts, an optional validity window and
 * its attached items. Each setter raises PropertyChanging and PropertyChanged through the base
 * class, and returns without raising PropertyChanged when the new value equals the stored one. The
 * item list feeds four computed properties: the main image, all images, all non-image items and
 * whether any image exists. They have no fields of their own, so the ContentItems setter announces
 * all four whenever the list is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalsaLio.Services.Content.Entities
{
    public class Content : Common.Entities.RichEntity
    {
        #region Enums

        public enum ContentTypeEnum
        {
            News,
            Events,
            Promotions,
            Services
        }

        #endregion

        #region Properties

        private Guid _contentId;
        private Guid _brandId;
        /// <summary>
        /// StoreId and PromoId are nullable, so null means no store or promotion is set;
        /// Equals(null, null) is true, so assigning null over null raises no PropertyChanged.
        /// </summary>
        private Guid? _storeId;
        private Guid? _promoId; 
        private ContentTypeEnum _contentType;
        private DateTime _contentDate;
        /// <summary>
        /// Both ends of the validity window are optional, and nothing in this class relates
        /// ValidFromDate to ValidToDate or to ContentDate.
        /// </summary>
        private DateTime? _validFromDate;
        private DateTime? _validToDate;
        private bool _showInHome;
        private string _title;
        private string _subtitle;
        private string _body;
        private List<ContentItem> _contentItems;

        public Guid ContentId
        {
            get => _contentId;
            set
            {
                // Guid equality compares all 16 bytes, so only a different id raises the events.
                if (_contentId == value)
                    return;

                OnPropertyChanging(nameof(ContentId));
                _contentId = value;
                OnPropertyChanged(nameof(ContentId));
            }
        }

        public Guid BrandId
        {
            get => _brandId;
            set
            {
                if (_brandId == value)
                    return;

                OnPropertyChanging(nameof(BrandId));
                _brandId = value;
                OnPropertyChanged(nameof(BrandId));
            }
        }

        public Guid? StoreId
        {
            get => _storeId;
            set
            {
                OnPropertyChanging(nameof(StoreId));
                if (Equals(StoreId, value))
                    return;

                _storeId = value;
                OnPropertyChanged(nameof(StoreId));
            }
        }

	    public Guid? PromoId
	    {
		    get => _promoId;
		    set
		    {
			    OnPropertyChanging(nameof(PromoId));
			    if (Equals(PromoId, value))
				    return;

			    _promoId = value;
			    OnPropertyChanged(nameof(PromoId));
		    }
	    }

        public ContentTypeEnum ContentType
        {
            get => _contentType;
            set
            {
                if (_contentType == value)
                    return;

                OnPropertyChanging(nameof(ContentType));
                _contentType = value;
                OnPropertyChanged(nameof(ContentType));
            }
        }

        public DateTime ContentDate
        {
            get => _contentDate;
            set
            {
                // Equals on two DateTime values compares ticks and ignores Kind, so the same clock
                // time as Local and as Utc counts as unchanged and raises no events.
                if (Equals(_contentDate, value))
                    return;

                OnPropertyChanging(nameof(ContentDate));
                _contentDate = value;
                OnPropertyChanged(nameof(ContentDate));
            }
        }

        public DateTime? ValidFromDate
        {
            get => _validFromDate;
            set
            {
                OnPropertyChanging(nameof(ValidFromDate));
                if (Equals(ValidFromDate, value))
                    return;

                _validFromDate = value;
                OnPropertyChanged(nameof(ValidFromDate));
            }
        }

        public DateTime? ValidToDate
        {
            get => _validToDate;
            set
            {
                OnPropertyChanging(nameof(ValidToDate));
                if (Equals(ValidToDate, value))
                    return;

                _validToDate = value;
                OnPropertyChanged(nameof(ValidToDate));
            }
        }

        public bool ShowInHome
        {
            get => _showInHome;
            set
            {
                if (_showInHome == value)
                    return;

                OnPropertyChanging(nameof(ShowInHome));
                _showInHome = value;
                OnPropertyChanged(nameof(ShowInHome));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison is case-sensitive: changing "news" to "News" raises both
                // events, while assigning identical text raises none; null to null is also treated
                // as unchanged.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Title));
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Subtitle
        {
            get => _subtitle;
            set
            {
                if (string.Equals(_subtitle, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Subtitle));
                _subtitle = value;
                OnPropertyChanged(nameof(Subtitle));
            }
        }

        public string Body
        {
            get => _body;
            set
            {
                if (string.Equals(_body, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(Body));
                _body = value;
                OnPropertyChanged(nameof(Body));
            }
        }

        public List<ContentItem> ContentItems
        {
            get => _contentItems;
            set
            {
                // The four computed properties read ContentItems, so their PropertyChanging is
                // raised together with the list's own, before the new list is stored.
                OnPropertyChanging(nameof(MainContentItem));
                OnPropertyChanging(nameof(ImageItems));
                OnPropertyChanging(nameof(HaveImages));
                OnPropertyChanging(nameof(OtherItems));
                OnPropertyChanging(nameof(ContentItems));
                // List<T> does not override Equals, so this is a reference check: editing the
                // current list in place and assigning it back raises no PropertyChanged, and only
                // a different list instance refreshes the computed properties.
                if (Equals(ContentItems, value))
                    return;

                _contentItems = value;
                // The computed properties are announced after the field is set, so handlers that
                // read them already get values built from the new list.
                OnPropertyChanged(nameof(MainContentItem));
                OnPropertyChanged(nameof(ImageItems));
                OnPropertyChanged(nameof(HaveImages));
                OnPropertyChanged(nameof(OtherItems));
                OnPropertyChanged(nameof(ContentItems));
            }
        }

        /// <summary>
        /// Returns the first image item whose parameters mark it as main. For items [Link, Image
        /// with Main false, Image with Main true] it returns the third. It returns null when no
        /// image is marked or when ContentItems is null.
        /// </summary>
        public ContentItem MainContentItem => ContentItems?.FirstOrDefault(d => d.ContentItemType == ContentItem.ContentItemTypeEnum.Image
                                                                                && d.Parameters.Main);

        /// <summary>
        /// ImageItems and OtherItems split the list between them and keep the original order; both
        /// are null, not empty, when ContentItems is null, and each read builds a new list.
        /// </summary>
        public List<ContentItem> ImageItems => ContentItems?.Where(d => d.ContentItemType == ContentItem.ContentItemTypeEnum.Image).ToList();

        public List<ContentItem> OtherItems => ContentItems?.Where(d => d.ContentItemType != ContentItem.ContentItemTypeEnum.Image).ToList();

        /// <summary>
        /// False both when ContentItems is null and when the list holds no image items.
        /// </summary>
        public bool HaveImages => ImageItems?.Any() ?? false;

        #endregion
    }
}
