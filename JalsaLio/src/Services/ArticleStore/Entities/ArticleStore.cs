/*
 * Pairs an article with a store and a price for that pair, as a change-notifying entity; each
 * setter returns on an equal value and otherwise raises changing and changed notifications around
 * the store.
 */
using JalsaLio.Common.Entities;
using System;

namespace JalsaLio.Services.ArticleStore.Entities
{
    public class ArticleStore:RichEntity
    {
        private Guid _articleId;
        public Guid ArticleId {
            get => _articleId;
            set {
                if(this._articleId == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(ArticleId));
                this._articleId = value;
                this.OnPropertyChanged(nameof(ArticleId));
            }
        }

        private Guid _storeId;

        public Guid StoreId {
            get => _storeId;
            set {
                if (this._storeId == value)
                {
                    return;
                }
                this.OnPropertyChanging(nameof(StoreId));
                this._storeId = value;
                this.OnPropertyChanged(nameof(StoreId));
            }
        }

        private decimal _price;

        public decimal Price {
            get => _price;
            set {
                // Decimal.Equals compares numeric value and ignores scale, so changing 2.5m to
                // 2.50m returns early and raises nothing.
                if (Decimal.Equals(this._price,value))
                {
                    return;
                }
                this.OnPropertyChanging(nameof(Price));
                this._price = value;
                this.OnPropertyChanged(nameof(Price));
            }
        }
    }
}
