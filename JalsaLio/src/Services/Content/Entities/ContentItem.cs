/*
 * Models one item attached to a content entry, linked through ContentId and placed by Order, whose
 * type is image, link or document. Its options arrive as JSON text in JsonParameters. The setter
 * parses that text with Newtonsoft.Json and keeps the parsed object, which Parameters exposes
 * read-only, so assigning JsonParameters is the only way to change them. Like the other setters,
 * it returns early when the value is unchanged.
 */
using System;

namespace JalsaLio.Services.Content.Entities
{
    public class ContentItem : Common.Entities.RichEntity
    {
        #region Enums

        public enum ContentItemTypeEnum
        {
            Image,
            Link,
            Document
        }

        #endregion
        #region Private fields

        private Guid _contentItemId;
        private Guid _contentId;
        private ContentItemTypeEnum _contentItemType;
        private int _order;
        /// <summary>
        /// The JSON text and its parsed form are kept in step only by the JsonParameters setter.
        /// </summary>
        private string _jsonParameters;
        private ContentParameters _parameters;

        #endregion

        #region Properties

        public Guid ContentItemId
        {
            get => _contentItemId;
            set
            {
                if (_contentItemId == value)
                    return;

                OnPropertyChanging(nameof(ContentItemId));
                _contentItemId = value;
                OnPropertyChanged(nameof(ContentItemId));
            }
        }

        public Guid ContentId
        {
            get => _contentId;
            set
            {
                if (_contentId == value)
                    return;

                OnPropertyChanging(nameof(ContentId));
                _contentId = value;
                OnPropertyChanged(nameof(ContentId));
            }

        }

        public ContentItemTypeEnum ContentItemType
        {
            get => _contentItemType;
            set
            {
                if (_contentItemType == value)
                    return;

                OnPropertyChanging(nameof(ContentItemType));
                _contentItemType = value;
                OnPropertyChanged(nameof(ContentItemType));
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                if (_order == value)
                    return;

                OnPropertyChanging(nameof(Order));
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public string JsonParameters
        {
            get => _jsonParameters;
            set
            {
                // An unchanged string returns here, so the same JSON is not parsed again.
                if (string.Equals(_jsonParameters, value, StringComparison.Ordinal))
                    return;

                OnPropertyChanging(nameof(JsonParameters));
                _jsonParameters = value;
                OnPropertyChanged(nameof(JsonParameters));

                // Parsing runs after PropertyChanged for JsonParameters, so handlers of that event
                // still see the previous Parameters. A null string sets Parameters to null. Text
                // that Newtonsoft.Json cannot read throws here, after the raw value has already
                // been stored.
                _parameters = _jsonParameters != null ? Newtonsoft.Json.JsonConvert.DeserializeObject<ContentParameters>(_jsonParameters) : null;
            }
        }

        public ContentParameters Parameters => _parameters;

	    #endregion
    }
}
