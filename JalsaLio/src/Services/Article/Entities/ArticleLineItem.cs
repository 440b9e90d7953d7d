/*
 * Article line item entity linking a line, an article and a comment id string, with an order and a
 * selection flag. Each setter returns early when the new value equals the old one; otherwise it
 * raises OnPropertyChanging with the property name, stores the value and raises OnPropertyChanged
 * with no argument.
 */
using System;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleLineItem : Common.Entities.RichEntity
    {
        private Guid _articleLineItemId;
        private Guid _articleLineId;
        private int _order;
        private Guid _articleId;
        private string _articleCommentId;
        private Article _article;
        private bool _isSelected;

        public Guid ArticleLineItemId
        {
            get => _articleLineItemId;
            set
            {
                if (_articleLineItemId == value) return;
                OnPropertyChanging(nameof(ArticleLineItemId));
                _articleLineItemId = value;
                OnPropertyChanged();
            }
        }

        public Guid ArticleLineId
        {
            get => _articleLineId;
            set
            {
                if (_articleLineId == value) return;
                OnPropertyChanging(nameof(ArticleLineId));
                _articleLineId = value;
                OnPropertyChanged();
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                // Example: setting 3 when Order is already 3 returns without notifying; setting 4
                // raises both events for Order.
                if (_order == value) return;
                OnPropertyChanging(nameof(Order));
                _order = value;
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

        public string ArticleCommentId
        {
            get => _articleCommentId;
            set
            {
                // Ordinal, case-sensitive comparison; null and empty count as different values.
                if (string.Equals(_articleCommentId, value, StringComparison.Ordinal)) return;
                OnPropertyChanging(nameof(ArticleCommentId));
                _articleCommentId = value;
                OnPropertyChanged();
            }
        }

        public Article Article
        {
            get => _article;
            set
            {
                // Static Equals treats the same reference, or null over null, as equal without
                // calling Article's own Equals; otherwise it defers to that Equals, so an equal
                // but separate instance also raises nothing.
                if (Equals(_article, value)) return;
                OnPropertyChanging(nameof(Article));
                _article = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                OnPropertyChanging(nameof(IsSelected));
                _isSelected = value;
                OnPropertyChanged();
            }
        }
    }
}
