/*
 * Holds an article attribute's id, sort order, name, description and an optional file id as a
 * change-notifying entity on RichEntity. Each backing field sits just above the property that owns
 * it. Setters return on an equal value and otherwise raise changing and changed notifications
 * around the store; no property here depends on another.
 */
using JalsaLio.Common.Entities;
using System;

namespace JalsaLio.Services.ArticleAttribute.Entities
{
    public class ArticleAttribute : RichEntity
    {

        private Guid _articleAttributeId;

        public Guid ArticleAttributeId {
            get => _articleAttributeId;
            set {
                if(_articleAttributeId == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(ArticleAttributeId));
                this._articleAttributeId = value;
                this.OnPropertyChanged(nameof(ArticleAttributeId));
            }
        }

        private int _order;

        public int Order
        {
            get => _order;
            set {
                // Only a different number notifies; the setter accepts any int, negatives
                // included.
                if (_order == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(Order));
                this._order = value;
                this.OnPropertyChanged(nameof(Order));
            }
        }

        private string _name;

        public string Name
        {
            get => _name;
            set {
                // String comparison by content: assigning an equal name, or null over null,
                // returns before any notification.
                if (_name == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(Name));
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        private string _description;

        public string Description
        {
            get => _description;
            set
            {
                if (_description == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(Description));
                this._description = value;
                this.OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Nullable so an attribute can have no file; Guid? == treats two nulls as equal and
        /// compares ids by value otherwise.
        /// </summary>
        private Guid? _fileId;

        public Guid? FileId {
            get => _fileId;
            set
            {
                this.OnPropertyChanging(nameof(FileId));
                if(this._fileId == value)
                {
                    return;
                }
                this._fileId = value;
                this.OnPropertyChanged(nameof(FileId));
            }
        }
    }
}
