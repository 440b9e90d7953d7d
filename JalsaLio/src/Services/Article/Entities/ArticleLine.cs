/*
 * Models one line of a configurable article: its ids, a sort Order, minimum and maximum quantity,
 * a line type object and the items offered on the line. Setters skip equal values and otherwise
 * raise changing and changed notifications. Those whose value feeds a computed member announce
 * that member as well: MinQuantity announces IsRequired and ArticleLineItems announces
 * OrderedArticleLineItems. Article orders its lines by this Order through OrderedArticleLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleLine : RichEntity
    {
        private Guid _articleLineId;
        private Guid _articleId;
        private Guid _articleLineTypeId;
        private int _order;
        /// <summary>
        /// The setters accept any int for either bound; neither is checked against the other or
        /// against zero.
        /// </summary>
        private int _minQuantity;
        private int _maxQuantity;
        private ArticleLineType _articleLineType;
        private List<ArticleLineItem> _articleLineItems;

        public Guid ArticleLineId
        {
            get => _articleLineId;
            set
            {
                if (this._articleLineId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleLineId));
                this._articleLineId = value;
                this.OnPropertyChanged(nameof(ArticleLineId));
            }
        }

        public Guid ArticleId
        {
            get => _articleId;
            set
            {
                if (this._articleId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleId));
                this._articleId = value;
                this.OnPropertyChanged(nameof(ArticleId));
            }
        }

        public Guid ArticleLineTypeId
        {
            get => _articleLineTypeId;
            set
            {
                if (this._articleLineTypeId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleLineTypeId));
                this._articleLineTypeId = value;
                this.OnPropertyChanged(nameof(ArticleLineTypeId));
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

        public int MinQuantity
        {
            get => _minQuantity;
            set
            {
                if (this._minQuantity == value)
                {
                    return;
                }
                // IsRequired reads MinQuantity, so it is announced in the same change.
                this.OnPropertyChanging(nameof(IsRequired));
                this.OnPropertyChanging(nameof(MinQuantity));
                this._minQuantity = value;
                this.OnPropertyChanged(nameof(IsRequired));
                this.OnPropertyChanged(nameof(MinQuantity));
            }
        }

        public int MaxQuantity
        {
            get => _maxQuantity;
            set
            {
                if (this._maxQuantity == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(MaxQuantity));
                this._maxQuantity = value;
                this.OnPropertyChanged(nameof(MaxQuantity));
            }
        }

        public ArticleLineType ArticleLineType
        {
            get => _articleLineType;
            set
            {
                // object.Equals uses the type's own Equals if it overrides it, otherwise reference
                // identity; null equals null, so clearing an unset type notifies nothing.
                if (object.Equals(this.ArticleLineType, value))
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleLineType));
                _articleLineType = value;
                this.OnPropertyChanged(nameof(ArticleLineType));
            }
        }

        public List<ArticleLineItem> ArticleLineItems
        {
            get => _articleLineItems;
            set
            {
                this.OnPropertyChanging(nameof(OrderedArticleLineItems));
                this.OnPropertyChanging(nameof(ArticleLineItems));

                // Reference comparison for lists: replacing with an equal-content list still
                // notifies, and mutating the current list in place never reaches this setter.
                if (object.Equals(this.ArticleLineItems, value))
                {
                    return;
                }

                this._articleLineItems = value;

                this.OnPropertyChanged(nameof(OrderedArticleLineItems));
                this.OnPropertyChanged(nameof(ArticleLineItems));
            }
        }

        /// <summary>
        /// A line is required when its minimum is positive: MinQuantity 1 gives true, 0 or any
        /// negative value gives false.
        /// </summary>
        public bool IsRequired => this.MinQuantity > 0;

        /// <summary>
        /// Builds a new list sorted ascending by item Order on every read, stable for equal Orders;
        /// null when ArticleLineItems is null. Example: items with Order 3, 1, 2 come back as 1, 2,
        /// 3.
        /// </summary>
        public List<ArticleLineItem> OrderedArticleLineItems => this.ArticleLineItems?.OrderBy(x => x.Order).ToList();
    }
}
