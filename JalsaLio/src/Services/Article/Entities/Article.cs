/*
 * Holds an article's editable state for a change-notifying model. Each scalar setter compares the
 * new value with the stored one. When they differ, it raises property-changing, stores the value,
 * then raises property-changed through the RichEntity base. Collection setters also announce the
 * computed members that read those collections, so listeners re-read MainDocument, IsConfigurable
 * and OrderedArticleLine whenever the backing list is replaced. The computed members keep no state
 * and recompute from the current lists on every read, and adding or removing items inside a list
 * raises nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Document.Entities;

namespace JalsaLio.Services.Article.Entities
{
    public class Article : RichEntity
    {
        private Guid _articleId;
        private Guid _brandId;
        /// <summary>
        /// Nullable so an article can be without a group. The setter's Guid? comparison treats two
        /// nulls as equal, so assigning null to an unset group stores nothing and raises no changed
        /// notification.
        /// </summary>
        private Guid? _groupId;
        private int _order;
        private string _externalId;
        private string _externalDescription;
        private string _name;
        private string _description;
        private string _shortDescription;
        private decimal _slotWeight;
        private decimal _price;
        private bool _enabled;
        /// <summary>
        /// Each list starts null and may be set to null; the computed members use ?. so a null list
        /// gives null or false rather than throwing.
        /// </summary>
        private List<ArticleLine> _articleLines;
        private List<ArticleComment> _comments;
        private List<ArticleValidity> _articleValidities;
        private List<ArticleDocument> _articleDocuments;
        private List<ArticleArticleAttribute> _articleArticleAttributes;
        private int _quantity;

        public Guid ArticleId {
            get => _articleId;
            set {
                // Guid equality is by value, so assigning the id already held returns before any
                // notification.
                if (this._articleId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleId));
                this._articleId = value;
                this.OnPropertyChanged(nameof(ArticleId));
            }
        }

        public Guid BrandId
        {
            get => _brandId;
            set
            {
                if (this._brandId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(BrandId));
                this._brandId = value;
                this.OnPropertyChanged(nameof(BrandId));
            }
        }

        public Guid? GroupId {
            get => _groupId;
            set
            {
                this.OnPropertyChanging(nameof(GroupId));
                if (this._groupId == value)
                {
                    return;
                }

                this._groupId = value;
                this.OnPropertyChanged(nameof(GroupId));
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                if (this._order == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(Order));
                this._order = value;
                this.OnPropertyChanged(nameof(Order));
            }
        }

        public string ExternalId
        {
            get => _externalId;
            set
            {
                // String == compares contents and treats null as equal to null, so re-assigning an
                // equal string is a no-op.
                if (this._externalId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ExternalId));
                this._externalId = value;
                this.OnPropertyChanged(nameof(ExternalId));
            }
        }

        public string ExternalDescription
        {
            get => _externalDescription;
            set
            {
                if (this._externalDescription == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ExternalDescription));
                this._externalDescription = value;
                this.OnPropertyChanged(nameof(ExternalDescription));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (this._name == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(Name));
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (this._description == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(Description));
                this._description = value;
                this.OnPropertyChanged(nameof(Description));
            }
        }

        public string ShortDescription
        {
            get => _shortDescription;
            set
            {
                if (this._shortDescription == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ShortDescription));
                this._shortDescription = value;
                this.OnPropertyChanged(nameof(ShortDescription));
            }
        }

        public decimal SlotWeight
        {
            get => _slotWeight;
            set
            {
                if (this._slotWeight == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(SlotWeight));
                this._slotWeight = value;
                this.OnPropertyChanged(nameof(SlotWeight));
            }
        }

        public decimal Price
        {
            get => _price;
            set
            {
                // Decimal == compares numeric value and ignores scale: moving Price from 4.5m to
                // 4.50m counts as equal and notifies nothing.
                if (this._price == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(Price));
                this._price = value;
                this.OnPropertyChanged(nameof(Price));
            }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (this._enabled == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(Enabled));
                this._enabled = value;
                this.OnPropertyChanged(nameof(Enabled));
            }
        }

        public List<ArticleLine> ArticleLines
        {
            get => _articleLines;
            set

            {
                // IsConfigurable and OrderedArticleLine are computed from this list, so they are
                // announced with it to make bound views re-read them.
                this.OnPropertyChanging(nameof(IsConfigurable));
                this.OnPropertyChanging(nameof(OrderedArticleLine));
                this.OnPropertyChanging(nameof(ArticleLines));

                // For two lists object.Equals is reference identity: a new list with the same
                // lines counts as a change, while the current instance edited in place never
                // reaches this setter.
                if (object.Equals(this.ArticleLines, value))
                {
                    return;
                }

                this._articleLines = value;

                this.OnPropertyChanged(nameof(IsConfigurable));
                this.OnPropertyChanged(nameof(OrderedArticleLine));
                // Changed is raised for the derived members and then the list only after the new
                // list is stored, so handlers reading any of them see the new lines.
                this.OnPropertyChanged(nameof(ArticleLines));                
            }
        }

        public List<ArticleComment> Comments
        {
            get => _comments;
            set
            {
                this.OnPropertyChanging(nameof(Comments));
                if (object.Equals(this.Comments, value))
                {
                    return;
                }

                this._comments = value;
                this.OnPropertyChanged(nameof(Comments));
            }
        }

        public List<ArticleValidity> ArticleValidities
        {
            get => _articleValidities;
            set
            {
                this.OnPropertyChanging(nameof(ArticleValidities));
                if (object.Equals(this.ArticleValidities, value))
                {
                    return;
                }

                this._articleValidities = value;
                this.OnPropertyChanged(nameof(ArticleValidities));
            }
        }

        public List<ArticleDocument> ArticleDocuments
        {
            get => _articleDocuments;
            set
            {
                // MainDocument is picked from this list, so its notifications go with the list's
                // own.
                this.OnPropertyChanging(nameof(MainDocument));
                this.OnPropertyChanging(nameof(ArticleDocuments));
                if (object.Equals(this.ArticleDocuments, value))
                {
                    return;
                }

                this._articleDocuments = value;
                this.OnPropertyChanged(nameof(MainDocument));
                this.OnPropertyChanged(nameof(ArticleDocuments));
            }
        }

        public List<ArticleArticleAttribute> ArticleArticleAttributes
        {
            get => _articleArticleAttributes;
            set
            {
                this.OnPropertyChanging(nameof(ArticleArticleAttributes));
                if (object.Equals(this.ArticleArticleAttributes, value))
                {
                    return;
                }

                this._articleArticleAttributes = value;
                this.OnPropertyChanged(nameof(ArticleArticleAttributes));
            }
        }


        public ArticleDocument MainDocument
        {
            // Returns the first document, in list order, whose IsMain is set; null when the list
            // is null, empty or has none marked. Example: documents A (not main), B (main), C
            // (main) give B.
            get => this.ArticleDocuments?.FirstOrDefault(d => d.IsMain);
        }

        public int Quantity {
            get => _quantity;
            set {
                // Quantity has no derived members, so only its own name is announced.
                if(_quantity == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(Quantity));
                this._quantity = value;
                this.OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// True only when ArticleLines is non-null and holds at least one line; comparing with true
        /// turns the null from ?. into false.
        /// </summary>
        public bool IsConfigurable => this.ArticleLines?.Any() == true;
        /// <summary>
        /// Builds a fresh list on every read, sorted ascending by line Order; OrderBy is stable, so
        /// lines sharing an Order keep their list order. Lines with Order 2, 0, 1 come back as 0,
        /// 1, 2. Null when ArticleLines is null, and adding to or removing from the result leaves
        /// ArticleLines untouched.
        /// </summary>
        public List<ArticleLine> OrderedArticleLine => this.ArticleLines?.OrderBy(x => x.Order).ToList();
    }
}
