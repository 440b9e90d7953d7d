/*
 * Article line type entity with an id, an external id, a name and a description. Each setter
 * raises OnPropertyChanging before and OnPropertyChanged after a real change; equal values,
 * compared by value for the Guid and ordinally for the strings, return early with no notification.
 */
using System;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleLineType : Common.Entities.RichEntity
    {
        private Guid _articleLineTypeId;
        private string _externalId;
        private string _name;
        private string _description;

        public Guid ArticleLineTypeId
        {
            get => _articleLineTypeId;
            set
            {
                // Assigning the same Guid again does nothing.
                if (_articleLineTypeId == value) return;
                OnPropertyChanging(nameof(ArticleLineTypeId));
                _articleLineTypeId = value;
                OnPropertyChanged();
            }
        }

        public string ExternalId
        {
            get => _externalId;
            set
            {
                // Ordinal comparison: "ABC" replacing "abc" counts as a change and notifies; so
                // does null replacing an empty string.
                if (string.Equals(_externalId, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(ExternalId));
                _externalId = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(Name));
                _name = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(Description));
                _description = value;
                OnPropertyChanged();
            }
        }
    }
}
