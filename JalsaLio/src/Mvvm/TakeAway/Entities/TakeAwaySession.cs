/*
 * Holds the state of one take-away order: the store, the transaction that acts as the cart, the
 * customer card, the time slot, the current article, and the catalog groups with per-store prices
 * and attributes. Every setter raises PropertyChanged only when the value actually changes, and
 * some setters also notify the derived CartCounter or CustomerCardName. Prices flow from
 * ArticleStores into the group articles through UpdatePrices, then into cart items through
 * UpdateTransactionPrices. AddArticle and RemoveArticle keep cart lines, article quantities and
 * Transaction.Total in step.
 */
using System.Collections.Generic;
using System.Linq;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.ArticleStore.Entities;
using JalsaLio.Services.Group.Entities;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.PaymentCard.Entities;
using JalsaLio.Services.Store.Entities;

namespace JalsaLio.Mvvm.TakeAway.Entities
{
    public class TakeAwaySession : System.ComponentModel.INotifyPropertyChanged
    {
        private Store _store;
        private Transaction _transaction;
        private bool _noCustomerCard;
        private CustomerCard _customerCard;
        private TimeSlot _timeSlot;
        private Article _currentArticle;
        private System.Action _showCatalogCartToast;
        private bool _applyDiscount;
        private bool _didCheckout;
        private List<Item> _oldCart;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public Store Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                    return;
                
                _store = value;
                OnPropertyChanged();
            }
        }

        public Transaction Transaction
        {
            get => _transaction;
            set
            {
                if (Equals(_transaction, value))
                    return;
                
                _transaction = value;
                // CartCounter is derived from Transaction, so it is notified together with it.
                // Changes to the items inside the same transaction do not pass through this
                // setter, which is why AddArticle and RemoveArticle raise CartCounter themselves.
                OnPropertyChanged(nameof(CartCounter));
                OnPropertyChanged();
            }
        }

        public bool NoCustomerCard
        {
            get => _noCustomerCard;
            set
            {
                if (_noCustomerCard == value)
                    return;
                
                _noCustomerCard = value;
                OnPropertyChanged();
            }
        }

        public CustomerCard CustomerCard
        {
            get => _customerCard;
            set
            {
                if (Equals(_customerCard, value))
                    return;
                
                _customerCard = value;
                // CustomerCardName is derived from CustomerCard, so it is notified along with it.
                OnPropertyChanged(nameof(CustomerCardName));
                OnPropertyChanged();
            }
        }

        public TimeSlot TimeSlot
        {
            get => _timeSlot;
            set
            {
                if (Equals(_timeSlot, value))
                    return;
                
                _timeSlot = value;
                OnPropertyChanged();
            }
        }

        public Article CurrentArticle
        {
            get => _currentArticle;
            set { 
                if (Equals(_currentArticle, value))
                    return;
                
                _currentArticle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This class only stores the action and does not invoke it itself.
        /// </summary>
        public System.Action ShowCatalogCartToast
        {
            get => _showCatalogCartToast;
            set
            {
                if (Equals(_showCatalogCartToast, value))
                    return;
                
                _showCatalogCartToast = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Counts units, not lines: two lines with quantities 2 and 3 give 5. A null transaction or
        /// a null item list gives 0.
        /// </summary>
        public int CartCounter => Transaction?.Items?.Sum(i => i.Quantity) ?? 0;

        /// <summary>
        /// With no card set, the label is looked up through the resolved Session every time the
        /// property is read.
        /// </summary>
        public string CustomerCardName =>
            CustomerCard != null
                ? CustomerCard.CardNumber
                : Xamarin.Forms.DependencyService.Resolve<JalsaLio.Common.Session>().GetLabel("PAYMENT_CARDS_NOW", null);

        public bool ApplyDiscount
        {
            get => _applyDiscount;
            set
            {
                if (_applyDiscount == value)
                    return;
                
                _applyDiscount = value;
                OnPropertyChanged();
            }
        }

        public bool DidCheckout
        {
            get => _didCheckout;
            set
            {
                if (_didCheckout == value)
                    return;
                
                _didCheckout = value;
                OnPropertyChanged();
            }
        }

        public List<Item> OldCart
        {
            get => _oldCart;
            set
            {
                if (Equals(OldCart, value))
                    return;
                
                _oldCart = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These collections are get-only and created once, so bound views keep the same instance
        /// and callers fill them in place.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Group> Groups { get; } = new System.Collections.ObjectModel.ObservableCollection<Group>();

        public System.Collections.ObjectModel.ObservableCollection<ArticleStore> ArticleStores { get; } = new System.Collections.ObjectModel.ObservableCollection<ArticleStore>();

        public System.Collections.ObjectModel.ObservableCollection<JalsaLio.Services.ArticleAttribute.Entities.ArticleAttribute> ArticleAttributes { get; } = new System.Collections.ObjectModel.ObservableCollection<JalsaLio.Services.ArticleAttribute.Entities.ArticleAttribute>();

        /// <summary>
        /// Each article in every group takes the Price of the first ArticleStore with the same
        /// ArticleId. An article without a match gets 0. For example, article 7 with an
        /// ArticleStore priced 4.50 gets 4.50, and article 8 with no entry gets 0. Groups with null
        /// Articles are skipped.
        /// </summary>
        public void UpdatePrices()
        {
            foreach (var group in Groups)
            {
                if (group.Articles != null)
                {
                    foreach (var article in group.Articles)
                    {
                        article.Price = ArticleStores?.FirstOrDefault(a => a.ArticleId == article.ArticleId)?.Price ?? 0m;
                    }
                }
            }
        }

        /// <summary>
        /// Cart lines are matched to catalog articles by ExternalId, and the first group that
        /// contains the article wins because of the break. Lines with no match keep their price.
        /// Transaction.Total is not recomputed here; it changes only when UpdateTotal runs.
        /// </summary>
        public void UpdateTransactionPrices()
        {
            if (Transaction?.Items == null)
            {
                return;
            }

            foreach (var item in Transaction.Items)
            {
                foreach (var group in Groups)
                {
                    var article = group.Articles?.FirstOrDefault(a => a.ExternalId == item.ExternalId);
                    if (article != null)
                    {
                        item.Price = article.Price;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each catalog article takes the quantity of the first cart line with its ExternalId, or 0
        /// if there is none. For example, lines for the same article with quantities 1 and 2 but
        /// different details give the article 1.
        /// </summary>
        public void UpdateQuantities()
        {
            if (Transaction == null)
            {
                return;
            }

            foreach (var group in Groups)
            {
                if (group.Articles != null)
                {
                    foreach (var article in group.Articles)
                    {
                        var item = Transaction.Items?.FirstOrDefault(i => i.ExternalId == article.ExternalId);
                        article.Quantity = item?.Quantity ?? 0;
                    }
                }
            }
        }

        public void AddArticle(Article article, List<ItemDetail> itemDetails)
        {
            if (Transaction == null)
            {
                return;
            }
            
            if (Transaction.Items == null)
            {
                Transaction.Items = new List<Item>();   
            }

            // Details are compared by their ExternalId only, and a null details list stays null
            // instead of becoming empty.
            var validDetails = itemDetails?.Select(x => x.ExternalId).ToList();
            // A line matches when its ExternalId is the same and either both sides have no
            // details, or both have the same number of details and every detail id on the line
            // appears in the new list. For example, [A,B] matches a line holding [B,A] but not one
            // holding [A] or null. An empty list does not match null.
            var currentItem = Transaction.Items?.FirstOrDefault(
                i =>
                    i.ExternalId == article.ExternalId &&
                    (validDetails == null && i.ItemDetails == null || validDetails != null && validDetails.Count == i.ItemDetails?.Count &&
                     i.ItemDetails.All(x => validDetails.Contains(x.ExternalId))));

            if (currentItem != null)
            {
                currentItem.Quantity++;
            }
            else
            {
                // The new line is priced at the article's current Price and stores the passed
                // itemDetails list itself.
                currentItem = new Item
                {
                    ItemId = article.ArticleId,
                    Description = article.Name,
                    TransactionId = Transaction.TransactionId,
                    Price = article.Price,
                    ItemStatus = Item.ItemStatusEnum.NotPayed,
                    ExternalId = article.ExternalId,
                    Quantity = 1,
                    ItemDetails = itemDetails
                };
                Transaction.Items.Add(currentItem);
            }

            // The article count goes up for every add, whichever line received it, so it tracks
            // all lines of this article.
            article.Quantity++;

            UpdateTotal();
            // Items are changed in place and do not go through the Transaction setter, so the
            // counter has to be notified here.
            OnPropertyChanged(nameof(CartCounter));
        }

        public void RemoveArticle(Article article, List<ItemDetail> itemDetails)
        {
            if (Transaction == null)
            {
                return;
            }

            var validDetails = itemDetails?.Select(x => x.ExternalId).ToList();
            var currentItem = Transaction.Items?.FirstOrDefault(
                i =>
                    i.ExternalId == article.ExternalId &&
                    (validDetails == null && i.ItemDetails == null || validDetails != null && validDetails.Count == i.ItemDetails?.Count &&
                     i.ItemDetails.All(x => validDetails.Contains(x.ExternalId))));
            // A line with quantity 2 or more drops by one. A line at 1 is set to 0 and removed
            // from the cart. If no line matches, including when Items is null, the cart is left as
            // it is.
            if (currentItem != null)
            {
                if (currentItem.Quantity > 1)
                {
                    currentItem.Quantity--;
                }
                else
                {
                    currentItem.Quantity = 0;
                    Transaction.Items.Remove(currentItem);
                }
            }

            article.Quantity--;

            UpdateTotal();
            OnPropertyChanged(nameof(CartCounter));
        }

        /// <summary>
        /// Sums Price × Quantity over the lines; for example, 2 × 3.50 + 1 × 2.00 gives 9.00. A
        /// null transaction or a null item list leaves Total untouched, while an empty list sets it
        /// to 0.
        /// </summary>
        public void UpdateTotal()
        {
            if (Transaction?.Items == null)
            {
                return;
            }

            var total = 0m;
            foreach (var item in Transaction.Items)
            {
                total += item.Price * item.Quantity;
            }

            Transaction.Total = total;
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name when a setter passes no argument.
        /// Explicit names are used for the derived properties.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
