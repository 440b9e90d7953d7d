/*
 * Holds the choices made during one payment: the transaction, optional invoice data and card, and
 * flags for no card, discount, invoice request and failure. Every setter compares the new value
 * with the current one and raises PropertyChanged with that property's name only when they differ,
 * so bindings see each real change once. Reference-typed properties compare with Equals and bools
 * compare with ==.
 */
using System.ComponentModel;
using JalsaLio.Services.InvoiceData.Entities;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.PaymentCard.Entities;
using PropertyChanged;

namespace JalsaLio.Mvvm.Payments.Entities
{
    public class PaymentSession : INotifyPropertyChanged
    {
        #region properties

        private Transaction transaction;

        public Transaction Transaction
        {
            get => transaction;
            set
            {
                // Whether an assigned instance counts as a change depends on the entity type's
                // Equals; without an override, only a different reference raises the event.
                if (Equals(transaction, value))
                {
                    return;
                }

                transaction = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Transaction)));
            }
        }

        private CustomerInvoiceData customerInvoiceData;

        public CustomerInvoiceData CustomerInvoiceData
        {
            get => customerInvoiceData;
            set
            {
                if (Equals(customerInvoiceData, value))
                {
                    return;
                }

                customerInvoiceData = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CustomerInvoiceData)));
            }
        }

        private bool noCustomerCard;

        /// <summary>
        /// Independent of CustomerCard: nothing in this class clears one when the other is set.
        /// </summary>
        public bool NoCustomerCard
        {
            get => noCustomerCard;

            set
            {
                if (noCustomerCard == value)
                    return;

                noCustomerCard = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NoCustomerCard)));
            }
        }

        private CustomerCard customerCard;

        public CustomerCard CustomerCard
        {
            get => customerCard;
            set
            {
                if (Equals(customerCard, value))
                {
                    return;
                }

                customerCard = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CustomerCard)));
            }
        }

        private bool applyDiscount;

        public bool ApplyDiscount
        {
            get => applyDiscount;
            set
            {
                if (applyDiscount == value)
                {
                    return;
                }

                applyDiscount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ApplyDiscount)));
            }
        }

        private bool requestInvoice;

        public bool RequestInvoice
        {
            get => requestInvoice;
            set
            {
                if (requestInvoice == value)
                {
                    return;
                }

                requestInvoice = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RequestInvoice)));
            }
        }

        private bool paymentFailed;

        /// <summary>
        /// Like the other flags, it stays as set until assigned again; this class never resets it.
        /// </summary>
        public bool PaymentFailed
        {
            get => paymentFailed;
            set
            {
                if (paymentFailed == value)
                {
                    return;
                }

                paymentFailed = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PaymentFailed)));
            }
        }

        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The attribute comes from the PropertyChanged library and marks this raise method so that
        /// the library reports no property-changed warnings for it.
        /// </summary>
        [SuppressPropertyChangedWarnings]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The delegate is read once into a local, so a handler removed between the null check
            // and the call cannot cause a null reference.
            var handler = PropertyChanged;
            handler?.Invoke(this, eventArgs);
        }

        #endregion
    }
}
