/*
 * Abstract base view model for choosing a saved payment card, built on PaymentCardsViewModel, that
 * writes the choice into a shared PaymentSession received in PrepareAsync. Selecting a card sets
 * CustomerCard and NoCustomerCard, calls OnItemSelected and then clears SelectedItem. PayNow
 * records that no saved card is used. When the card list holds exactly one card, that card is set
 * on the session automatically.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JalsaLio.Services.PaymentCard.Entities;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Mvvm.PaymentCards;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace JalsaLio.Mvvm.Payments
{
    public abstract class ChooseCustomerCardViewModel : PaymentCardsViewModel
    {
        PaymentSession paymentSession;

        public PaymentSession PaymentSession
        {
            get => paymentSession;
            private set
            {
                if (Equals(paymentSession, value))
                {
                    return;
                }
                paymentSession = value;
                RaisePropertyChanged();
            }
        }

        public ICommand PayNow { get; }

        public ChooseCustomerCardViewModel()
        {
            PayNow =
                new Command(
                    async () =>
                        {
                            await DoPayNow();
                        });

            // Subscribed in the constructor so that every change to Items, including the first
            // load, is seen.
            Items.CollectionChanged += OnItemsCollectionChanged;
        }

        void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For example, a list holding one card that is not the current SelectedItem sets that
            // card on the session. Lists with zero or two or more cards leave the session as it
            // was.
            if (Items.Count == 1 && SelectedItem != Items.FirstOrDefault())
            {
                PaymentSession.CustomerCard = Items.FirstOrDefault();
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            if (navigationData is PaymentSession paymentSession)
            {
                PaymentSession = paymentSession;

                PaymentSession.PropertyChanged += OnPaymentSessionPropertyChanged;
                Disposables.Add(
                    () =>
                    {
                        PaymentSession.PropertyChanged -= OnPaymentSessionPropertyChanged;
                    });
            }
            await base.PrepareAsync(navigationData);
        }

        protected override async Task DoSelectionChanged()
        {
            // A null selection marks the session as having no card, and CustomerCard is then set
            // to null.
            PaymentSession.NoCustomerCard = SelectedItem == null;

            PaymentSession.CustomerCard = SelectedItem;

            await OnItemSelected(PaymentSession.CustomerCard);

            SelectedItem = null;
        }

        protected virtual void OnPaymentSessionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected virtual async Task DoPayNow()
        {
            // Records a payment with no saved card and reports null to OnItemSelected, using the
            // same sequence as a cleared selection.
            PaymentSession.NoCustomerCard = true;

            PaymentSession.CustomerCard = null;

            await OnItemSelected(null);

            SelectedItem = null;
        }
    }
}
