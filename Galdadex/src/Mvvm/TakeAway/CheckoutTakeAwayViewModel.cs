/*
 * Runs the payment step of a take-away order on top of the base checkout view model. DoPay first
 * prepares a card transaction with PaymentService. A zero amount is then registered directly with
 * TakeAwayService; any other amount goes to PaymentsManagedService in cents, and its callback
 * DoPayPost marks the transaction paid and logs the purchase. Both paths end in OnPayed, which
 * moves to ConfirmTakeAwayViewModel and removes the back stack. ChooseCard opens the card picker
 * with the same TakeAwaySession.
 */
using JalsaLio.Mvvm.TakeAway;
using JalsaLio.NativeServices;
using JalsaLio.Services.Payment.Entities;
using MiniGuids;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdadex.Services;
using Xamarin.Forms;

namespace Galdadex.Mvvm.TakeAway
{
    public class CheckoutTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.CheckoutTakeAwayViewModel
    {
        #region Services

        /// <summary>
        /// Used only in DoPayPost, to log a successful paid take-away together with its aggregated
        /// cart items.
        /// </summary>
        private readonly IFacebookService _facebookService;
        /// <summary>
        /// Performs the card payment for non-zero amounts and reports the outcome through the
        /// DoPayPost callback.
        /// </summary>
        private readonly PaymentsManagedService _paymentsManagedService;

        #endregion

        #region Properties

        private ICommand _chooseCard;
        public ICommand ChooseCard
        {
            get => _chooseCard;
            protected set
            {
                if (Equals(_chooseCard, value))
                {
                    return;
                }
                _chooseCard = value;
                RaisePropertyChanged(nameof(ChooseCard));
            }
        }

        #endregion

        #region Constructor

        public CheckoutTakeAwayViewModel()
        {
            _facebookService = DependencyService.Resolve<IFacebookService>();

            _paymentsManagedService = DependencyService.Resolve<PaymentsManagedService>();

            ChooseCard = new Command(async () => await DoChooseCard());
            
            // The handler subscribed here is paired with a removal registered in Disposables, so
            // the subscription can be released along with the view model's other disposables.
            Cards.CollectionChanged += OnCardsCollectionChanged;
            Disposables.Add(() => Cards.CollectionChanged -= OnCardsCollectionChanged);
        }
        #endregion

        #region Commands

        /// <summary>
        /// While ActionInProgress is set, repeated taps return early until the card picker
        /// navigation has completed.
        /// </summary>
        private async Task DoChooseCard()
        {
            if (ActionInProgress)
            {
                return;
            }
            ActionInProgress = true;

            await NavigationService.NavigateToAsync<ChooseCustomerCardTakeAwayViewModel>(TakeAwaySession);

            ActionInProgress = false;
        }

        #endregion

        #region Protected

        /// <summary>
        /// The base handling runs first. The confirmation page is then pushed with the same
        /// session, and only after that is the back stack removed through the navigation service.
        /// </summary>
        protected override async Task OnPayed()
        {
            await base.OnPayed();

            await NavigationService.NavigateToAsync<ConfirmTakeAwayViewModel>(TakeAwaySession);
            await NavigationService.RemoveBackStackAsync();
        }

        protected override async Task DoPay()
        {
            IsLoading = true;
            CardTransaction cardTransaction;
            try
            {
                // If preparing the card transaction fails, the error is shown and no payment is
                // attempted. IsLoading is reset first so the busy state does not stay on.
                cardTransaction = await PaymentService.PrepareCardTransaction(TakeAwaySession.Transaction.TransactionId, TakeAwaySession.CustomerCard?.CustomerCardId, null);
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
                return;
            }
            // GrandTotal is converted to cents and the cast drops any remaining fraction, e.g.
            // 12.50 gives 1250; 0 means there is nothing to charge.
            var amount = (int)(TakeAwaySession.Transaction.GrandTotal * 100);
            if (amount == 0)
            {
                try
                {
                    // For a zero amount no card is charged. A PaymentResult is registered
                    // directly, with the card transaction id converted through MiniGuid as
                    // ShortTransactionCode. The transaction is then marked Paid locally before
                    // OnPayed runs.
                    PaymentResult paymentResult = new PaymentResult
                    {
                        ShortTransactionCode = (string)(MiniGuid)cardTransaction.CardTransactionId
                    };
                    await TakeAwayService.RegisterPayment(TakeAwaySession.Transaction.TransactionId, cardTransaction.CardTransactionId, paymentResult);
                    TakeAwaySession.Transaction.TransactionStatus = Transaction.TransactionStatusEnum.Paid;
                    await OnPayed();

                    IsLoading = false;
                }
                catch (System.Exception ex)
                {
                    IsLoading = false;
                    await OnShowError(ex);
                    return;
                }
            }
            else
            {
                // IsLoading is cleared before handing over because the outcome arrives later
                // through the DoPayPost callback, not from this await.
                IsLoading = false;
                await _paymentsManagedService.Pay((string)(MiniGuid)cardTransaction.CardTransactionId, amount, TakeAwaySession.CustomerCard?.ContractId, TakeAwaySession.Store.StoreId, DoPayPost);
            }
        }

        #endregion

        #region Support
        
        /// <summary>
        /// Callback from PaymentsManagedService.Pay. On success it marks the transaction Paid, logs
        /// the purchase and calls OnPayed; otherwise it shows errorMessage as an error alert.
        /// Because it is async void, the catch below is the only place its failures are reported.
        /// </summary>
        private async void DoPayPost(PaymentResult paymentResult, bool isValid, string errorMessage)
        {
            try
            {
                if (isValid)
                {
                    TakeAwaySession.Transaction.TransactionStatus = Transaction.TransactionStatusEnum.Paid;

                    // Merges transaction lines by ItemId, summing their quantities and keeping the
                    // ExternalId of the first line, e.g. lines for item 7 with quantities 1 and 2
                    // become one CartItem with quantity 3.
                    var cartItems = new System.Collections.Generic.List<CartItem>();
                    foreach (var item in TakeAwaySession.Transaction.Items)
                    {
                        if (!cartItems.Any(x => x.Id == item.ItemId))
                        {
                            var quantity = TakeAwaySession.Transaction.Items.Where(x => x.ItemId == item.ItemId).Sum(x => x.Quantity);
                            cartItems.Add(new CartItem(item.ItemId, item.ExternalId, quantity));
                        }
                    }
                    _facebookService.LogTakeAway(TakeAwaySession.Transaction.StoreId, TakeAwaySession.Transaction.GrandTotal, cartItems);

                    await OnPayed();

                    return;
                }

                await AlertService.Show(JalsaLio.Services.AlertType.Error, errorMessage);
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        #region Local commands handlers

        private async void OnChooseCard()
        {
            await DoChooseCard();
        }

        #endregion

        #endregion
    }
}
