/*
 * Drives paying a table transaction by card. DoPay first asks the payment service to prepare a
 * card transaction. It then either registers a zero-total payment directly or hands the amount in
 * cents to the managed payment service, which calls DoPayPost back with the card result. DoPayPost
 * polls the backend through CheckPaymentSuccess until the customer transaction is marked
 * completed, and OnPayed then logs the bought items, shows a success alert that leads to a store
 * survey, and opens the payment detail page. The ChangeCard command, for picking another saved
 * card, is re-evaluated whenever the payment session or the card list changes.
 */
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.NativeServices;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using MiniGuids;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Payments
{
    public class PayTransactionViewModel : JalsaLio.Mvvm.Payments.PayTransactionViewModel
    {
        private readonly JalsaLio.NativeServices.IFacebookService _facebookService;
        private readonly Services.PaymentsManagedService _paymentsManagedService;

        public PayTransactionViewModel()
        {
            _facebookService = DependencyService.Resolve<JalsaLio.NativeServices.IFacebookService>();
            _paymentsManagedService = DependencyService.Resolve<Services.PaymentsManagedService>();

            // CanChangeCard is checked here and afterwards only when ChangeCanExecute is raised
            // from the two overrides below.
            ChangeCard = new Command(async () => await DoChangeCard(), CanChangeCard);
        }

        public ICommand ChangeCard { get; }

        /// <summary>
        /// On success this logs the items, alerts and replaces the current page with the payment
        /// detail page; on failure it goes back to the first page of the stack before showing the
        /// error.
        /// </summary>
        protected override async Task OnPayed(bool success)
        {
            if (success)
            {
                if (this.PaymentSession.Transaction != null)
                {
                    // Collapses transaction lines by ItemId and sums their quantities, so lines
                    // A×1, B×2, A×3 become A with 4 and B with 2.
                    var cartItemsAll = new List<CartItem>();
                    foreach (var item in this.PaymentSession.Transaction.Items)
                    {
                        if (!cartItemsAll.Any(x => x.Id == item.ItemId))
                        {
                            var count = this.PaymentSession.Transaction.Items.Where(x => x.ItemId == item.ItemId).Sum(x => x.Quantity);
                            cartItemsAll.Add(new CartItem(item.ItemId, item.ExternalId, count));
                        }
                    }
                    _facebookService.LogTablePlayment(this.PaymentSession.Transaction.StoreId, this.PaymentSession.Transaction.GrandTotal, cartItemsAll);
                }
                // The survey starts from the alert's accept callback, so it waits until the user
                // accepts the success message.
                await this.AlertService.Show(JalsaLio.Services.AlertType.Success, this.Session.GetLabel("PAYMENT_PAY_SUCCESS"), showAcceptButton: true, accept: () =>
                {
                    ShowSurvey();
                });

                // The customer transaction is looked up null-safely at each step, so the item may
                // carry a null CustomerTransaction.
                var paymentItem = new PaymentItem
                {
                    Transaction = this.PaymentSession.Transaction,
                    CustomerTransaction = this.PaymentSession.Transaction?.CustomerTransactions?.FirstOrDefault(x => x.CustomerTransactionId == this.CustomerTransaction?.CustomerTransactionId),
                    FromPayment = true
                };
                await this.NavigationService.NavigateToAsync<PaymentViewModel>(new ShowArgs<PaymentItem>(paymentItem));
                // Clearing the back stack after navigating stops the user from returning to this
                // finished payment page.
                await this.NavigationService.RemoveBackStackAsync();
            }
            else
            {
                await this.NavigationService.NavigateBackToFirstAsync();
                await this.AlertService.Show(JalsaLio.Services.AlertType.Error,
                    this.Session.GetLabel("PAYMENT_PAY_UNKNOWN_MESSAGE"),
                    this.Session.GetLabel("PAYMENT_PAY_UNKNOWN_TITLE")
                );
            }
        }

        protected override void OnPaymentSessionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPaymentSessionPropertyChanged(sender, e);

            // The null check covers calls that arrive before this constructor has assigned
            // ChangeCard, because base constructors run first.
            if (this.ChangeCard != null)
            {
                ((Command)this.ChangeCard).ChangeCanExecute();
            }
        }

        protected override void OnCardsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnCardsCollectionChanged(sender, e);

            if (this.ChangeCard != null)
            {
                ((Command)this.ChangeCard).ChangeCanExecute();
            }
        }

        private async Task DoChangeCard()
        {
            await this.NavigationService.NavigateToAsync<ChooseCustomerCardViewModel>(this.PaymentSession);
        }

        private bool CanChangeCard()
        {
            // Changing the card needs at least two saved cards to choose from.
            return this.Cards.Count > 1;
        }

        protected override async Task DoPay()
        {
            this.IsLoading = true;

            //FIRST OF ALL, LETS CREATE A CARD TRANSATION!
            Guid cardTransactionId;
            // The same card transaction id is kept both as a Guid and as a MiniGuid; the MiniGuid
            // form is what goes to RegisterPayment and to the managed payment call.
            MiniGuid miniCardTransactionId;
            try
            {
                var cardTransaction = await this.PaymentService.PrepareCardTransaction(
                                                  this.PaymentSession.Transaction.TransactionId,
                                                  this.PaymentSession.CustomerCard?.CustomerCardId,
                                                  this.PaymentSession.CustomerInvoiceData?.CustomerInvoiceDataId
                                              );

                cardTransactionId = cardTransaction.CardTransactionId;
                miniCardTransactionId = cardTransaction.CardTransactionId;
            }
            catch (Exception ex)
            {
                // A failed preparation ends the flow before any amount is requested.
                this.IsLoading = false;
                await this.OnShowError(ex);
                return;
            }

            // Converts the customer's total to cents and truncates, so 12.345 gives 1234; any
            // total under 0.01 becomes 0 and takes the no-charge path.
            var totalParsed = (int)(this.CustomerTransaction.GrandTotal * 100);

            if (totalParsed == 0)
            {
                //DONT REQUEST PAYMENT, ONLY REGISTER FOR PURPOSES OF IVA CALCULATION
                try
                {
                    await this.PaymentService.RegisterPayment(
                        this.PaymentSession.Transaction.TransactionId,
                        cardTransactionId,
                        new PaymentResult { ShortTransactionCode = miniCardTransactionId }
                     );

                    // Reloads the transaction so OnPayed works with its state after registration.
                    this.PaymentSession.Transaction = await this.PaymentService.GetForCustomer(this.PaymentSession.Transaction.TransactionId);

                    this.IsLoading = false;
                    await this.OnPayed(true);
                }
                catch (Exception ex)
                {
                    this.IsLoading = false;
                    await this.OnShowError(ex);
                    return;
                }
            }
            else
            {
                //RUN NORMAL PAYMENT FLOW
                this.IsLoading = false;
                // Loading is cleared before handing off, and DoPayPost sets it again when the card
                // result comes back.
                await this._paymentsManagedService.Pay(
                        miniCardTransactionId,
                        totalParsed,
                        this.PaymentSession.CustomerCard?.ContractId,
                        this.PaymentSession.Transaction.StoreId,
                        DoPayPost
                      );
            }
        }

        /// <summary>
        /// Callback from the managed payment service. As async void it cannot pass exceptions to a
        /// caller, so it handles them itself; an exception after a valid card result is treated as
        /// a failed payment.
        /// </summary>
        private async void DoPayPost(PaymentResult paymentResult, bool isValid, string errorMessage)
        {
            this.IsLoading = true;

            try
            {
                if (isValid)
                {
                    // A valid card result alone does not count as paid; success depends on the
                    // backend marking the customer transaction completed.
                    var result = await this.CheckPaymentSuccess();

                    this.PaymentSession.PaymentFailed = !result;
                    await OnPayed(result);

                    this.IsLoading = false;
                }
                else
                {
                    this.IsLoading = false;

                    await this.AlertService.Show(JalsaLio.Services.AlertType.Error, errorMessage);
                }
            }
            catch (Exception ex)
            {
                this.IsLoading = false;
                await this.OnShowError(ex);

                if (isValid)
                {
                    await OnPayed(false);
                }
            }
        }

        /// <summary>
        /// Polls up to the retries count, waiting the delay before each attempt, with defaults of
        /// 10 tries and 3 seconds, so about 30 seconds plus request time before it gives up with
        /// false. A failed request is reported to App Center Crashes and still uses up one attempt;
        /// a retries value of zero or less returns false at once.
        /// </summary>
        private async Task<bool> CheckPaymentSuccess()
        {
            var retries = this.Session.GetConfigInt("PAYMENT_CHECK_RETRIES", 10);
            var delay = this.Session.GetConfigInt("PAYMENT_CHECK_DELAY", 3) * 1000;

            // The ids are read once, so every poll and error report uses the same values even if
            // the session's transaction is replaced meanwhile.
            var transactionId = this.PaymentSession.Transaction.TransactionId;
            var customerTransactionId = this.CustomerTransaction.CustomerTransactionId;

            for (int i = 0; i < retries; ++i)
            {
                await Task.Delay(delay);

                try
                {
                    var criteria = new RequestOptions().FilterEqual("CustomerTransactionId", customerTransactionId.ToString());
                    var customerTransaction = (await this.PaymentService.GetAllTransactionForCustomer(criteria))?.Data?.FirstOrDefault();

                    if (customerTransaction != null)
                    {
                        if (customerTransaction.Completed)
                        {
                            // Refreshes the whole transaction before reporting success, so OnPayed
                            // builds its items and totals from current data.
                            this.PaymentSession.Transaction = await this.PaymentService.GetForCustomer(transactionId);
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string>
                    {
                        {"TransactionId", transactionId.ToString() },
                        {"CustomerTransactionId", customerTransactionId.ToString() }
                    });
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the store to pass its id and name to the table-moment survey; any failure
        /// inside the try is swallowed, so a survey problem does not disturb the finished payment.
        /// </summary>
        private async void ShowSurvey()
        {
            var surveyManagedService = DependencyService.Resolve<Services.SurveyManagedService>();
            var storeService = DependencyService.Resolve<JalsaLio.Services.Store.StoreService>();
            try
            {
                var store = await storeService.GetById(this.PaymentSession.Transaction.StoreId);
                await surveyManagedService.Show(store.StoreId, JalsaLio.Services.Survey.Entities.Survey.MomentEnum.Table, store.Name);
            }
            catch { }
        }
    }
}
