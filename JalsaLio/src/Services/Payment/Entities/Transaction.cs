/*
 * Models a payment transaction of table, take-away or delivery type as a change-notifying entity.
 * Each stored property's setter assigns and raises a changed notice only when the new value
 * differs, through members inherited from RichEntity. It owns a list of Item lines and of customer
 * transactions, plus totals and a loyalty discount. TotalRemain depends on the Items list and each
 * item's status, and HaveDiscountLoyalty depends on DiscountLoyalty and the Session resolved at
 * read time. For that reason the Items and DiscountLoyalty setters also raise notices for those
 * derived names.
 */
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// Represent a Transaction Entity
    /// </summary>
    public class Transaction : RichEntity, ISelectable
    {
        #region Enums
        /// <summary>
        /// Table is also the value a new Transaction starts with.
        /// </summary>
        public enum TransactionTypeEnum { 
            Table
            , TakeAway
            , Delivery
        }

        /// <summary>
        /// NotPaid is the first member and so the default until set; nothing in this class derives
        /// the status from its items' statuses.
        /// </summary>
        public enum TransactionStatusEnum { NotPaid, Paid, PartialPaid }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public Transaction()
            : base()
        {
        }

        #endregion

        #region Data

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

        private Guid _BrandId;
        public Guid BrandId
        {
            get => _BrandId;
            set
            {
                if (_BrandId == value)
                    return;
                OnPropertyChanging();
                _BrandId = value;
                OnPropertyChanged();
            }
        }

        private Guid _StoreId;
        public Guid StoreId
        {
            get => _StoreId;
            set
            {
                if (_StoreId == value)
                    return;
                OnPropertyChanging();
                _StoreId = value;
                OnPropertyChanged();
            }
        }

        private String _ExternalId;
        public String ExternalId
        {
            get => _ExternalId;
            set
            {
                if (String.Equals(_ExternalId, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _ExternalId = value;
                OnPropertyChanged();
            }
        }

        private String _Pin;
        public String Pin
        {
            get => _Pin;
            set
            {
                // Compared ordinally, so a value that differs only in letter case still counts as
                // a change; null over null does not.
                if (String.Equals(_Pin, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _Pin = value;
                OnPropertyChanged();
            }
        }

        private String _PinId;
        public String PinId
        {
            get => _PinId;
            set
            {
                if (String.Equals(_PinId, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _PinId = value;
                OnPropertyChanged();
            }
        }

        private DateTime _CreationDate;
        public DateTime CreationDate
        {
            get => _CreationDate;
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different Kind, Utc versus Local, returns early and keeps the old Kind.
                if (DateTime.Equals(_CreationDate, value))
                    return;
                OnPropertyChanging();
                _CreationDate = value;
                OnPropertyChanged();
            }
        }

        private Int32 _CoverNumber;
        public Int32 CoverNumber
        {
            get => _CoverNumber;
            set
            {
                // No range check: zero or negative cover counts are stored as given.
                if (_CoverNumber == value)
                    return;
                OnPropertyChanging();
                _CoverNumber = value;
                OnPropertyChanged();
            }
        }

        private String _TableNumber;
        public String TableNumber
        {
            get => _TableNumber;
            set
            {
                if (String.Equals(_TableNumber, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _TableNumber = value;
                OnPropertyChanged();
            }
        }

        private String _BillNumber;
        public String BillNumber
        {
            get => _BillNumber;
            set
            {
                if (String.Equals(_BillNumber, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanging();
                _BillNumber = value;
                OnPropertyChanged();
            }
        }

        private DateTime _BookingDate;
        public DateTime BookingDate
        {
            get => _BookingDate;
            set
            {
                if (DateTime.Equals(_BookingDate, value))
                    return;
                OnPropertyChanging();
                _BookingDate = value;
                OnPropertyChanged();
            }
        }

        private Decimal _Total;
        public Decimal Total
        {
            get => _Total;
            set
            {
                // Total, DiscountLoyalty and GrandTotal are stored independently and no setter
                // recomputes GrandTotal from the other two, so callers must keep them in step.
                if (Decimal.Equals(_Total, value))
                    return;
                OnPropertyChanging();
                _Total = value;
                OnPropertyChanged();
            }
        }

        private Decimal _DiscountLoyalty;
        public Decimal DiscountLoyalty
        {
            get => _DiscountLoyalty;
            set
            {
                if (Decimal.Equals(_DiscountLoyalty, value))
                    return;
                // HaveDiscountLoyalty is computed partly from this field, so its notices are
                // raised around the assignment; a change to the Session's HavePrepaid raises none.
                OnPropertyChanging(nameof(HaveDiscountLoyalty));
                OnPropertyChanging();
                _DiscountLoyalty = value;
                OnPropertyChanged(nameof(HaveDiscountLoyalty));
                OnPropertyChanged();
            }
        }

        private Decimal _GrandTotal;
        public Decimal GrandTotal
        {
            get => _GrandTotal;
            set
            {
                if (Decimal.Equals(_GrandTotal, value))
                    return;
                OnPropertyChanging();
                _GrandTotal = value;
                OnPropertyChanged();
            }
        }

        private List<Item> _Items;
        public List<Item> Items
        {
            get => _Items;
            set
            {
                OnPropertyChanging(nameof(TotalRemain));
                OnPropertyChanging();
                // Compared by reference, since List does not override Equals. This setter is the
                // only place in this class that raises TotalRemain notices, so changing an item's
                // ItemStatus inside the current list does not refresh bindings on TotalRemain.
                if (Equals(Items, value))
                    return;
                _Items = value;
                OnPropertyChanged(nameof(TotalRemain));
                OnPropertyChanged();
            }
        }

        private List<CustomerTransaction> _CustomerTransactions;
        public List<CustomerTransaction> CustomerTransactions
        {
            get => _CustomerTransactions;
            set
            {
                OnPropertyChanging();
                if (Equals(CustomerTransactions, value))
                    return;
                _CustomerTransactions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set explicitly to Table, which is also the enum's first member and therefore its
        /// default.
        /// </summary>
        private TransactionTypeEnum _TransactionType = global::JalsaLio.Services.Payment.Entities.Transaction.TransactionTypeEnum.Table;
        public TransactionTypeEnum TransactionType
        {
            get => _TransactionType;
            set
            {
                if (_TransactionType == value)
                    return;
                OnPropertyChanging();
                _TransactionType = value;
                OnPropertyChanged();
            }
        }

        private TransactionStatusEnum _TransactionStatus;
        public TransactionStatusEnum TransactionStatus
        {
            get => _TransactionStatus;
            set
            {
                if (_TransactionStatus == value)
                    return;
                OnPropertyChanging();
                _TransactionStatus = value;
                OnPropertyChanged();
            }
        }

        private CustomerTransaction _CustomerTransaction;
        public CustomerTransaction CustomerTransaction
        {
            get => _CustomerTransaction;
            set
            {
                // Held separately from the CustomerTransactions list; nothing here checks that it
                // belongs to that list.
                if (Equals(_CustomerTransaction, value))
                    return;
                OnPropertyChanging();
                _CustomerTransaction = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Computed Properties

        public Boolean HaveDiscountLoyalty
        {
            get
            {
                // Resolved from DependencyService on every read. The result is true only when the
                // discount is above zero and the session reports HavePrepaid, so a 5.00 discount
                // without prepaid gives false.
                Session session = DependencyService.Resolve<Session>();
                return DiscountLoyalty > 0 && session.HavePrepaid;
            }
        }

        public Decimal TotalRemain
        {
            get
            {
                // A null list yields 0 rather than throwing.
                if (Items == null)
                    return 0;

                // Sums each NotPayed item's Price as stored: for prices 5, 3 and 2 where the 3 is
                // Payed, the result is 7. An empty list sums to 0.
                return Items
                    .Where(i => i.ItemStatus == Entities.Item.ItemStatusEnum.NotPayed)
                    .Sum(i => i.Price);
            }
        }
        #endregion

        #region Data Selection
        private Boolean _IsSelected;
        /// <summary>
        /// Selection flag for ISelectable consumers; it only stores the value and affects no other
        /// property.
        /// </summary>
        public Boolean IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected == value)
                    return;
                OnPropertyChanging();
                _IsSelected = value;
                OnPropertyChanged();
            }
        }
        #endregion
    }//Transaction
}
