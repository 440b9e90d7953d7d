/*
 * Lets the user choose which saved card pays for a take-away order and writes that choice into the
 * TakeAwaySession passed in during navigation. It builds on the payment-card list: picking a row
 * stores that card on the session, or marks that no card is used when the selection is null. The
 * choice is then passed to OnItemSelected and the selection is cleared, so the same row can be
 * picked again. PayNow records payment without a card, and a list holding exactly one card sets
 * that card automatically.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.PaymentCards;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.PaymentCard.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    public abstract class ChooseCustomerCardTakeAwayViewModel : PaymentCardsViewModel
    {
        #region Propeiedades
        private TakeAwaySession takeAwaySession;

        public TakeAwaySession TakeAwaySession { get => takeAwaySession; private set => Set(ref takeAwaySession, value); }
        #endregion

        public ChooseCustomerCardTakeAwayViewModel()
        {
            PayNow = new Command(async () => { await DoPayNow(); });
            Items.CollectionChanged += OnItemsCollectionChanged;
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With only one card there is nothing to choose, so it becomes the session's card.
            // TakeAwaySession must already be set when this runs.
            if (Items.Count == 1 && SelectedItem != Items.FirstOrDefault())
            {
                TakeAwaySession.CustomerCard = Items.FirstOrDefault();
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            // The session is stored before base.PrepareAsync runs, so list changes raised during
            // the base preparation find it already set.
            if (navigationData is TakeAwaySession paymentSession)
            {
                TakeAwaySession = paymentSession;
                TakeAwaySession.PropertyChanged += OnPaymentSessionPropertyChanged;
                Disposables.Add(() =>
                {
                    TakeAwaySession.PropertyChanged -= OnPaymentSessionPropertyChanged;
                });
            }
            await base.PrepareAsync(navigationData);
        }

        #region Acciones

        protected override async Task DoSelectionChanged()
        {
            // A null selection means no card, and setting NoCustomerCard stops the checkout view
            // model from picking a card on its own.
            TakeAwaySession.NoCustomerCard = SelectedItem == null;
            TakeAwaySession.CustomerCard = SelectedItem;

            await OnItemSelected(TakeAwaySession.CustomerCard);

            SelectedItem = null;
        }

        protected virtual void OnPaymentSessionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Records an explicit choice to pay without a card, and OnItemSelected receives null.
        /// </summary>
        protected virtual async Task DoPayNow()
        {
            TakeAwaySession.NoCustomerCard = true;
            TakeAwaySession.CustomerCard = null;

            await OnItemSelected(null);

            SelectedItem = null;
        }

        #endregion

        #region Commands

        public ICommand PayNow { get; }
        #endregion
    }
}
