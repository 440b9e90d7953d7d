/*
 * Models one line of a payment transaction as a change-notifying entity. Each stored property has
 * a backing field and a setter that assigns and raises a changed notice only when the new value
 * differs, through members inherited from RichEntity. Links to its transaction, an optional parent
 * item, a customer and a customer transaction are held as Guids. Price, quantity, status, checkout
 * text and an attached Article sit alongside them. A list of ItemDetail entries feeds two computed
 * properties, and the ItemDetails setter raises notices for those as well so bindings on them
 * refresh when the list is replaced.
 */
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Article.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// Represent a Transaction Item Entity
    /// </summary>
    public class Item : RichEntity, IListPosition
    {
        #region Enums
        /// <summary>
        /// Payment state of a single item. NotPayed is the first member and so the default for a
        /// new Item, and Transaction.TotalRemain counts only items in that state.
        /// </summary>
        public enum ItemStatusEnum
        {
            NotPayed
        , Payed
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public Item()
            : base()
        {
        }

        #endregion

        #region Data

        private Guid _ItemId;
        public Guid ItemId
        {
            get => _ItemId;
            set
            {
                // Guid comparison is by value, so assigning the same id again raises no
                // notifications.
                if (_ItemId == value)
                    return;
                OnPropertyChanging();
                _ItemId = value;
                OnPropertyChanged();
            }
        }

        private Guid _TransactionId;
        public Guid TransactionId
        {
            get => _TransactionId;
            set
            {
                if (_TransactionId == value)
                    return;
                OnPropertyChanging();
                _TransactionId = value;
                OnPropertyChanged();
            }
        }

        private Guid? _ParentItemId;
        public Guid? ParentItemId
        {
            get => _ParentItemId;
            set
            {
                OnPropertyChanging();
                // object.Equals treats two nulls as equal and a null against a Guid as different,
                // so clearing an already unset parent id neither assigns nor raises a changed
                // notice.
                if (Equals(ParentItemId, value))
                    return;
                _ParentItemId = value;
                OnPropertyChanged();
            }
        }

        private String _ExternalId;
        public String ExternalId
        {
            get => _ExternalId;
            set
            {
                // Ordinal comparison is case-sensitive: going from "a1" to "A1" counts as a
                // change, while null over null does not.
                if (String.Equals(_ExternalId, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _ExternalId = value;
                OnPropertyChanged();
            }
        }

        private Guid? _CustomerId;
        public Guid? CustomerId
        {
            get => _CustomerId;
            set
            {
                OnPropertyChanging();
                if (Equals(CustomerId, value))
                    return;
                _CustomerId = value;
                OnPropertyChanged();
            }
        }

        private String _Description;
        public String Description
        {
            get => _Description;
            set
            {
                if (String.Equals(_Description, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _Description = value;
                OnPropertyChanged();
            }
        }

        private Boolean _Locked;
        public Boolean Locked
        {
            get => _Locked;
            set
            {
                if (_Locked == value)
                    return;
                OnPropertyChanging();
                _Locked = value;
                OnPropertyChanged();
            }
        }

        private Decimal _Price;
        public Decimal Price
        {
            get => _Price;
            set
            {
                // Decimal equality is numeric, so assigning 10.00m over a stored 10.0m returns
                // early and keeps the stored scale; no range is checked, so negative prices are
                // stored as given.
                if (Decimal.Equals(_Price, value))
                    return;
                OnPropertyChanging();
                _Price = value;
                OnPropertyChanged();
            }
        }

        private ItemStatusEnum _ItemStatus;
        public ItemStatusEnum ItemStatus
        {
            get => _ItemStatus;
            set
            {
                if (_ItemStatus == value)
                    return;
                OnPropertyChanging();
                _ItemStatus = value;
                OnPropertyChanged();
            }
        }

        private Int32 _Quantity;
        public Int32 Quantity
        {
            get => _Quantity;
            set
            {
                // No range check: zero or negative quantities are stored as given.
                if (_Quantity == value)
                    return;
                OnPropertyChanging();
                _Quantity = value;
                OnPropertyChanged();
            }
        }

        private Int32 _Order;
        public Int32 Order
        {
            get => _Order;
            set
            {
                if (_Order == value)
                    return;
                OnPropertyChanging();
                _Order = value;
                OnPropertyChanged();
            }
        }

        private Guid? _CustomerTransactionId;
        public Guid? CustomerTransactionId
        {
            get => _CustomerTransactionId;
            set
            {
                OnPropertyChanging();
                if (Equals(CustomerTransactionId, value))
                    return;
                _CustomerTransactionId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compared by reference, since List does not override Equals: a new list with the same
        /// contents counts as a change, while adding to or removing from the current list raises
        /// nothing here.
        /// </summary>
        private List<ItemDetail> _ItemDetails;
        public List<ItemDetail> ItemDetails
        {
            get => _ItemDetails;
            set
            {
                // HaveItemDetails and OrderedItemDetails are computed from this list, so their
                // notices are raised too, or bindings on them would stay stale after the list is
                // replaced.
                OnPropertyChanging(nameof(HaveItemDetails));
                OnPropertyChanging(nameof(OrderedItemDetails));
                OnPropertyChanging();
                if (Equals(ItemDetails, value))
                    return;
                _ItemDetails = value;
                OnPropertyChanged(nameof(HaveItemDetails));
                OnPropertyChanged(nameof(OrderedItemDetails));
                OnPropertyChanged();
            }
        }

        private String _CheckoutDescription;
        public String CheckoutDescription
        {
            get => _CheckoutDescription;
            set
            {
                if (String.Equals(_CheckoutDescription, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _CheckoutDescription = value;
                OnPropertyChanged();
            }
        }

        private Decimal _CheckoutPrice;
        public Decimal CheckoutPrice
        {
            get => _CheckoutPrice;
            set
            {
                if (Decimal.Equals(_CheckoutPrice, value))
                    return;
                OnPropertyChanging();
                _CheckoutPrice = value;
                OnPropertyChanged();
            }
        }

        private Boolean _IsLoading;
        public Boolean IsLoading
        {
            get => _IsLoading;
            set
            {
                if (_IsLoading == value)
                    return;
                OnPropertyChanging();
                _IsLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ListPosition, ListIsFirst and ListIsLast are plain stored values that nothing in this
        /// class computes, so whatever places the item in a list must keep them consistent.
        /// </summary>
        private Int32 _ListPosition;
        public Int32 ListPosition
        {
            get => _ListPosition;
            set
            {
                if (_ListPosition == value)
                    return;
                OnPropertyChanging();
                _ListPosition = value;
                OnPropertyChanged();
            }
        }

        private Boolean _ListIsFirst;
        public Boolean ListIsFirst
        {
            get => _ListIsFirst;
            set
            {
                if (_ListIsFirst == value)
                    return;
                OnPropertyChanging();
                _ListIsFirst = value;
                OnPropertyChanged();
            }
        }

        private Boolean _ListIsLast;
        public Boolean ListIsLast
        {
            get => _ListIsLast;
            set
            {
                if (_ListIsLast == value)
                    return;
                OnPropertyChanging();
                _ListIsLast = value;
                OnPropertyChanged();
            }
        }

        private Article.Entities.Article _Article;
        public Article.Entities.Article Article
        {
            get => _Article;
            set
            {
                // object.Equals defers to any Equals override on Article, so an instance that
                // Article considers equal is not stored and raises nothing.
                if (Equals(_Article, value))
                    return;
                OnPropertyChanging();
                _Article = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Computed Properties
        /// <summary>
        /// False for both a null and an empty list, so callers need not check for null first.
        /// </summary>
        public Boolean HaveItemDetails => ItemDetails != null && ItemDetails.Count > 0;
        /// <summary>
        /// Builds a fresh sorted copy on each read; OrderBy is stable, so details with Order 3, 1,
        /// 1 come back as 1, 1, 3 with the two 1s in their original order. Returns null, not an
        /// empty list, when ItemDetails is null.
        /// </summary>
        public List<ItemDetail> OrderedItemDetails => ItemDetails?.OrderBy(x => x.Order).ToList();
        #endregion

    }//Item
}
