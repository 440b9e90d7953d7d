/*
 * Base view model for paying a transaction. It takes a PaymentSession as navigation data, then
 * loads the customer's saved cards and reloads the transaction from the server, and exposes a Pay
 * command whose work subclasses supply through DoPay. PrepareAsync must run before
 * InitializeAsync, because GetCards, RefreshTransaction and the card-change handler all
 * dereference PaymentSession without a null check. Changes to the Cards collection and to the
 * session both re-evaluate whether Pay can run, and card changes also re-pick the session's
 * selected card. The signed-in customer's open share of the transaction is looked up lazily and
 * cached until the transaction is reloaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Helpers;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.PaymentCard;
using JalsaLio.Services.PaymentCard.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Payments
{
    public abstract class PayTransactionViewModel : BaseViewModel
    {
        protected AuthenticationService AuthenticationService { get; }

        protected PaymentService PaymentService { get; }

        protected PaymentCardService PaymentCardService { get; }

        private ICommand _pay;

        public ICommand Pay
        {
            get => _pay;
            protected set
            {
                if (Equals(_pay, value)) return;
                _pay = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<CustomerCard> Cards { get; } = new ObservableCollection<CustomerCard>();

        private PaymentSession _paymentSession;

        public PaymentSession PaymentSession
        {
            get => _paymentSession;
            set
            {
                if (Equals(_paymentSession, value)) return;
                _paymentSession = value;
                RaisePropertyChanged(nameof(CustomerTransaction));
                RaisePropertyChanged();
            }
        }

        private CustomerTransaction _customerTransaction;

        /// <summary>
        /// Cached on the first non-null match: this customer's transaction that is still NotPaid or
        /// Pending.
        /// </summary>
        public CustomerTransaction CustomerTransaction
        {
            get
            {
                if (_customerTransaction != null)
                    return _customerTransaction;

                // Takes the first customer transaction owned by the signed-in customer whose
                // status is NotPaid or Pending. A null anywhere along the chain, or no match,
                // leaves the cache null, so the search runs again on the next read.
                _customerTransaction = PaymentSession?.Transaction?.CustomerTransactions?.FirstOrDefault(t => t.CustomerId == AuthenticationService.CustomerId && 
                    (t.CustomerTransactionStatus == CustomerTransaction.CustomerTransactionStatusEnum.NotPaid ||
                     t.CustomerTransactionStatus == CustomerTransaction.CustomerTransactionStatusEnum.Pending));

                return _customerTransaction;
            }
        }

        public PayTransactionViewModel()
        {
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            PaymentService = DependencyService.Resolve<PaymentService>();
            PaymentCardService = DependencyService.Resolve<PaymentCardService>();
            // CanPay is only re-checked when ChangeCanExecute is called from the card and session
            // change handlers.
            Pay = new Command(async () => { await DoPay(); }, CanPay);
            
            // track changes in order to set a new default card if the current one is removed
            Cards.CollectionChanged += OnCardsCollectionChanged;
            // The registered cleanup detaches the handler when the view model's disposables are
            // run.
            Disposables.Add(() =>
            {
                Cards.CollectionChanged -= OnCardsCollectionChanged;
            });
        }

        /// <summary>
        /// Overridable hook with no caller in this class; the default returns an already-completed
        /// task.
        /// </summary>
        protected virtual Task OnPayed(bool success)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Called after each successful GetCards and RefreshTransaction, so one InitializeAsync can
        /// invoke it twice.
        /// </summary>
        protected virtual Task OnGotCards()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Run by the Pay command once CanPay allows it.
        /// </summary>
        protected abstract Task DoPay();

        protected virtual void OnCardsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A session flagged NoCustomerCard keeps its card untouched. Otherwise the pick is, in
            // order: the card with the same id as the current selection, then the card marked
            // default, then the first card, then null for an empty list. Example: if card 7 was
            // selected and is gone, and card 3 is default, card 3 becomes selected.
            if (!PaymentSession.NoCustomerCard)
            {
                PaymentSession.CustomerCard = Cards.FirstOrDefault(c => c.CustomerCardId == PaymentSession.CustomerCard?.CustomerCardId) 
                    ?? Cards.FirstOrDefault(c => c.IsDefault)
                    ?? Cards.FirstOrDefault();   
            }

            ((Command)Pay)?.ChangeCanExecute();
        }

        /// <summary>
        /// Any session change re-checks CanPay, for example when RefreshTransaction replaces the
        /// Transaction.
        /// </summary>
        protected virtual void OnPaymentSessionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ((Command)Pay)?.ChangeCanExecute();
        }

        public override async Task PrepareAsync(object navigationData)
        {
            if (navigationData is PaymentSession data)
            {
                PaymentSession = data;
                PaymentSession.PropertyChanged += OnPaymentSessionPropertyChanged;
                // The cleanup reads PaymentSession when it runs, not the instance captured here.
                Disposables.Add(() => 
                {
                    PaymentSession.PropertyChanged -= OnPaymentSessionPropertyChanged;
                });

                RaisePropertyChanged(nameof(CustomerTransaction));
            }

            await base.PrepareAsync(navigationData);
        }

        public override async Task InitializeAsync()
        {
            // Cards load before the transaction refresh, and both finish before the base
            // initialization runs.
            await GetCards();
            await RefreshTransaction();
            await base.InitializeAsync();
        }

        private async Task RefreshTransaction()
        {
            // Without a transaction there is nothing to reload, and IsLoading is left unchanged.
            if (PaymentSession.Transaction == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                var transaction = await this.PaymentService.GetForCustomer(this.PaymentSession.Transaction.TransactionId);

                this.PaymentSession.Transaction = transaction;
                // Clearing the cache makes the next CustomerTransaction read search the freshly
                // loaded transaction.
                _customerTransaction = null;
                RaisePropertyChanged(nameof(CustomerTransaction));

                this.IsLoading = false;

                await this.OnGotCards();
            }
            catch (Exception e1)
            {
                // Loading is cleared before the error handler is awaited, since that handler may
                // navigate away.
                this.IsLoading = false;
                await this.OnShowError(e1);
            }
        }

        private async Task GetCards()
        {
            this.IsLoading = true;

            try
            {
                // sort by description
                var reqOptions = new RequestOptions();
                // The server returns the cards sorted by description in ascending order.
                reqOptions.Sort("description", RequestOptions.SortEnum.Ascending);    
                var response = await this.PaymentCardService.GetAllForCustomer(reqOptions);

                // build list
                var chosenCard = this.PaymentSession.CustomerCard;
                this.Cards.Clear();
                this.Cards.AddRange(response.Data);
                this.PaymentSession.CustomerCard = chosenCard;
                OnCardsCollectionChanged(this.Cards, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));

                this.IsLoading = false;
                
                await this.OnGotCards();
            }
            catch (Exception e1)
            {
                this.IsLoading = false;
                await this.OnShowError(e1);
            }
        }

        private bool CanPay()
        {
            // Example: a transaction with Total 0 keeps Pay disabled.
            return PaymentSession?.Transaction != null && PaymentSession?.Transaction?.Total > 0;
        }

        public override async Task OnShowError(Exception e)
        {
            await base.OnShowError(e);

            if (e is Common.ServiceException ce)
            {
                // After the base handler has shown the error, a ServiceException with code 12105
                // also returns to the first page.
                if (ce.Code == 12105)
                {
                    await NavigationService.NavigateBackToFirstAsync();
                }                        
            }
        }
    }
}
