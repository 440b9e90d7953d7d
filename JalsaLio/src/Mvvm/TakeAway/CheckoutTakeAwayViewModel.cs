/*
 * Drives a take-away checkout screen. It keeps the session passed in during navigation, asks the
 * take-away service for a loyalty discount, checks the transaction out to get priced totals, and
 * loads the customer's saved cards so one can be chosen for payment. InitializeAsync runs the
 * discount, checkout and card steps in that order, so each step sees the session that PrepareAsync
 * stored. Toggling the discount flips the session flag and checks out again, deleting the earlier
 * checkout first. Subclasses carry out the payment in DoPay and can react through virtual hooks
 * that run after checkout and after the cards load.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Helpers;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.PaymentCard;
using JalsaLio.Services.PaymentCard.Entities;
using JalsaLio.Services.TakeAway;
using JalsaLio.Services.TakeAway.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    public abstract class CheckoutTakeAwayViewModel : BaseViewModel
    {
        #region Propeiedades
        private TakeAwayDiscountLoyalty discountLoyalty;
        private TakeAwaySession takeAwaySession;
        /// <summary>
        /// Stops DoToggleDiscount from starting again while a checkout it started is still running.
        /// </summary>
        private bool actionInProgress;
        private ICommand pay;
        private ICommand toggleDiscount;

        public TakeAwayDiscountLoyalty DiscountLoyalty { get => discountLoyalty; protected set => Set(ref discountLoyalty, value); }

        public TakeAwaySession TakeAwaySession { get => takeAwaySession; protected set => Set(ref takeAwaySession, value); }

        protected bool ActionInProgress { get => actionInProgress; set => Set(ref actionInProgress, value); }

        /// <summary>
        /// Every change to this list re-selects the session's card through
        /// OnCardsCollectionChanged.
        /// </summary>
        public ObservableCollection<CustomerCard> Cards { get; } = new ObservableCollection<CustomerCard>();

        public ICommand Pay { get => pay; protected set => Set(ref pay, value); }
        public ICommand ToggleDiscount { get => toggleDiscount; protected set => Set(ref toggleDiscount, value); }
        #endregion

        public CheckoutTakeAwayViewModel()
        {
            PaymentService = DependencyService.Resolve<PaymentService>();
            PaymentCardService = DependencyService.Resolve<PaymentCardService>();
            TakeAwayService = DependencyService.Resolve<TakeAwayService>();

            // Pay is enabled only while the session has a transaction, and its CanExecute is
            // checked again whenever the session or the cards change.
            Pay = new Command(async () => { await DoPay(); }, CanPay);
            ToggleDiscount = new Command(async () => { await DoToggleDiscount(); });

            Cards.CollectionChanged += OnCardsCollectionChanged;
            // Detaches the handler when the disposables run, so the collection stops calling into
            // this view model.
            Disposables.Add(() =>
            {
                Cards.CollectionChanged -= OnCardsCollectionChanged;
            });
        }

        #region Servicios

        protected PaymentService PaymentService { get; }

        protected PaymentCardService PaymentCardService { get; }

        protected TakeAwayService TakeAwayService { get; }

        #endregion

        protected virtual Task OnCheckout()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnPayed()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnGotCards()
        {
            return Task.CompletedTask;
        }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Only a TakeAwaySession payload replaces the session, and the handler moves from the
            // old session to the new one so that only the current session refreshes Pay.
            if (navigationData is TakeAwaySession takeAwaySession)
            {
                if (TakeAwaySession != null)
                {
                    TakeAwaySession.PropertyChanged -= OnTakeAwaySessionPropertyChanged;
                }

                TakeAwaySession = takeAwaySession;

                if (TakeAwaySession != null)
                {
                    TakeAwaySession.PropertyChanged += OnTakeAwaySessionPropertyChanged;
                }

                // Each accepted session adds another cleanup, and each one detaches from whichever
                // session is current when disposal runs.
                Disposables.Add(() =>
                {
                    if (TakeAwaySession != null)
                    {
                        TakeAwaySession.PropertyChanged -= OnTakeAwaySessionPropertyChanged;
                    }
                });
            }
        }

        /// <summary>
        /// A change to any session property can decide whether a transaction exists, so Pay's
        /// CanExecute is evaluated again.
        /// </summary>
        private void OnTakeAwaySessionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Command)Pay).ChangeCanExecute();
        }

        #region Precio

        /// <summary>
        /// Returns without doing anything while another toggle is running or before a session
        /// exists.
        /// </summary>
        private async Task DoToggleDiscount()
        {
            if (ActionInProgress || TakeAwaySession == null)
            {
                return;
            }

            ActionInProgress = true;

            TakeAwaySession.ApplyDiscount = !TakeAwaySession.ApplyDiscount;
            await DoCheckout();

            ActionInProgress = false;
        }

        /// <summary>
        /// Checkout replaces the session's transaction, so the discount is calculated for the
        /// transaction that came in, and the base initialisation runs last.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await CalculateDiscount();
            await DoCheckout();
            await GetCards();

            await base.InitializeAsync();
        }

        protected abstract Task DoPay();

        /// <summary>
        /// Unless the user chose to pay without a card, the card is picked in this order: the card
        /// whose id matches the current selection, then the default card, then the first card, and
        /// null when the list is empty. For example, if the current card's id is no longer listed
        /// and card B is marked default, B is chosen.
        /// </summary>
        protected virtual void OnCardsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!TakeAwaySession.NoCustomerCard)
            {
                TakeAwaySession.CustomerCard = Cards.FirstOrDefault(c => c.CustomerCardId == TakeAwaySession.CustomerCard?.CustomerCardId) ?? Cards.FirstOrDefault(c => c.IsDefault) ?? Cards.FirstOrDefault();
            }

            (Pay as Command)?.ChangeCanExecute();
        }

        /// <summary>
        /// Does nothing when there is no transaction. On an error, OnShowError is called and
        /// DiscountLoyalty keeps its old value.
        /// </summary>
        private async Task CalculateDiscount()
        {
            if (TakeAwaySession?.Transaction == null)
            {
                return;
            }
            if (TakeAwaySession?.Transaction == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                DiscountLoyalty = await TakeAwayService.CalculateDiscount(TakeAwaySession.Transaction.TransactionId);
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        /// <summary>
        /// Sends the current transaction to checkout and stores the priced transaction that comes
        /// back on the session.
        /// </summary>
        private async Task DoCheckout()
        {
            if (TakeAwaySession?.Transaction == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                // Deletes an earlier checkout before checking out again, so a discount toggle
                // re-prices the order from a fresh state.
                if (TakeAwaySession.DidCheckout)
                {
                    await TakeAwayService.Delete(TakeAwaySession.Store.StoreId, TakeAwaySession.Transaction.TransactionId, false);
                    TakeAwaySession.DidCheckout = false;
                }
                // The loyalty discount is asked for only when the user turned it on and
                // Session.HavePrepaid is true, and the barcode list is sent empty.
                TakeAwaySession.Transaction = await TakeAwayService.Checkout(new TakeAwayCheckout()
                {
                    TransactionId = TakeAwaySession.Transaction.TransactionId,
                    Barcodes = new System.Collections.Generic.List<string>(),
                    UseLoyaltyDiscount = TakeAwaySession.ApplyDiscount && Session.HavePrepaid
                });
                // Marks the checkout as done so the next call deletes this checkout before making
                // a new one.
                TakeAwaySession.DidCheckout = true;
                TakeAwaySession.UpdateTransactionPrices();

                IsLoading = false;

                await OnCheckout();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        /// <summary>
        /// Loads the customer's cards sorted by description in ascending order, then selects the
        /// session's card against the new list.
        /// </summary>
        private async Task GetCards()
        {
            IsLoading = true;

            try
            {
                var customerCards = await PaymentCardService.GetAllForCustomer(new RequestOptions().Sort("description", RequestOptions.SortEnum.Ascending));

                // Clear raises a change while the list is empty, and that change sets the card to
                // null unless paying without a card was chosen, so the earlier choice is kept
                // here.
                var previousCard = TakeAwaySession.CustomerCard;
                Cards.Clear();
                Cards.AddRange(customerCards.Data);
                // Re-run the selection once over the full list, starting from the earlier choice.
                TakeAwaySession.CustomerCard = previousCard;
                OnCardsCollectionChanged(Cards, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                IsLoading = false;

                await OnGotCards();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        #endregion

        private bool CanPay()
        {
            return TakeAwaySession?.Transaction != null;
        }
    }
}
