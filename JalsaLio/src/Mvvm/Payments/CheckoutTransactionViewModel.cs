/*
 * Abstract base view model for a checkout screen that works on one shared PaymentSession.
 * PrepareAsync takes the session from the navigation data and subscribes to its property changes.
 * InitializeAsync then locks the current customer's items, calculates the loyalty discount, runs a
 * checkout and checks for changes, in that order, and registers an unlock to run on disposal. Each
 * service call turns IsLoading on, catches every exception and passes it to OnShowError, and on
 * success calls an empty virtual hook for subclasses. Changing ApplyDiscount or RequestInvoice
 * re-runs checkout, which reloads the transaction and raises change notices for the derived
 * FilteredItems and CustomerTransaction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Common;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment;
using JalsaLio.Utils;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;

namespace JalsaLio.Mvvm.Payments
{
    public abstract class CheckoutTransactionViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the three command properties; each setter below returns without
        /// notifying when Equals reports the value unchanged.
        /// </summary>
        ICommand checkout;

        ICommand toggleApplyDiscount;

        ICommand toggleRequestInvoice;

        /// <summary>
        /// Backing field for the session received in PrepareAsync; the Do methods replace its
        /// Transaction in place rather than replacing the session itself.
        /// </summary>
        PaymentSession paymentSession;

        /// <summary>
        /// Result of PaymentService.CalculateDiscount, set by DoCalculateDiscount during
        /// InitializeAsync.
        /// </summary>
        TableDiscountLoyalty discountLoyalty;

        public CheckoutTransactionViewModel()
        {
            // Both services are resolved through the Xamarin.Forms DependencyService here, so the
            // commands and lifecycle methods below can use them.
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();

            PaymentService = DependencyService.Resolve<PaymentService>();

            // The async lambda is not awaited by Command.Execute; DoCheckout catches its own
            // exceptions, so failures surface through OnShowError rather than escaping the
            // command.
            Checkout =
                new Command(
                    async () =>
                        {
                            await DoCheckout();
                        });

            ToggleApplyDiscount =
                new Command(
                    () =>
                        {
                            // The null guard covers the command firing before PrepareAsync has set
                            // a session. This command only flips the flag; a new checkout follows
                            // through OnPaymentSessionPropertyChanged if the session raises
                            // PropertyChanged for ApplyDiscount.
                            if (PaymentSession != null)
                            {
                                PaymentSession.ApplyDiscount = !PaymentSession.ApplyDiscount;
                            }
                        });

            ToggleRequestInvoice =
                new Command(
                    () =>
                        {
                            // Same pattern as ToggleApplyDiscount, but for RequestInvoice, which
                            // DoCheckout passes as the third argument to PaymentService.Checkout.
                            if (PaymentSession != null)
                            {
                                PaymentSession.RequestInvoice = !PaymentSession.RequestInvoice;
                            }
                        });
        }

        protected AuthenticationService AuthenticationService { get; }

        protected PaymentService PaymentService { get; }

        public ICommand Checkout
        {
            get => checkout;
            protected set
            {
                if (Equals(checkout, value))
                {
                    return;
                }
                checkout = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ToggleApplyDiscount
        {
            get => toggleApplyDiscount;
            protected set
            {
                if (Equals(toggleApplyDiscount, value))
                {
                    return;
                }
                toggleApplyDiscount = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ToggleRequestInvoice
        {
            get => toggleRequestInvoice;
            protected set
            {
                if (Equals(toggleRequestInvoice, value))
                {
                    return;
                }
                toggleRequestInvoice = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// FilteredItems and CustomerTransaction are computed from the session, so a new session
        /// must announce them too.
        /// </summary>
        public PaymentSession PaymentSession
        {
            get => paymentSession;
            set
            {
                if (Equals(paymentSession, value))
                {
                    return;
                }
                paymentSession = value;
                RaisePropertyChanged(nameof(FilteredItems));
                RaisePropertyChanged(nameof(CustomerTransaction));
                RaisePropertyChanged();
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            // Navigation data that is not a PaymentSession leaves PaymentSession as it was, but
            // base.PrepareAsync still runs.
            if (navigationData is PaymentSession paymentSession)
            {
                PaymentSession = paymentSession;

                PaymentSession.PropertyChanged += OnPaymentSessionPropertyChanged;
                // The unsubscribe is queued in Disposables so the handler is detached when the
                // base class runs its disposal actions.
                Disposables.Add(
                    () =>
                        {
                            PaymentSession.PropertyChanged -= OnPaymentSessionPropertyChanged;
                        });
            }
            await base.PrepareAsync(navigationData);
        }

        public TableDiscountLoyalty DiscountLoyalty
        {
            get => discountLoyalty;
            protected set
            {
                if (Equals(discountLoyalty, value))
                {
                    return;
                }
                discountLoyalty = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each Do method catches its own exceptions, so a failure in one step is shown as an error
        /// and the later steps still run. The Do methods other than DoLock read
        /// PaymentSession.Transaction without a null check on the session, so PrepareAsync must
        /// have set PaymentSession first.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await DoLock();

            await DoCalculateDiscount();

            await DoCheckout();

            await DoCheckChanges();

            // The unlock is queued only after the four steps above have finished. Because DoUnlock
            // is async void, the disposal action returns before the unlock request completes.
            Disposables.Add(() => { DoUnlock(); });

            await base.InitializeAsync();
        }

        /// <summary>
        /// A new list is built on every read: only items of the signed-in customer
        /// (AuthenticationService.CustomerId) whose status is NotPayed. For example, with
        /// CustomerId 5, items A (5, NotPayed), B (5, other status) and C (7, NotPayed) give [A].
        /// The result is null when the session, transaction or item list is null.
        /// </summary>
        public List<Item> FilteredItems
        {
            get
            {
                var list =
                    PaymentSession?.Transaction?.Items?.Where(
                        t => t.CustomerId == AuthenticationService.CustomerId
                             && t.ItemStatus == Item.ItemStatusEnum.NotPayed).ToList();

                // HandleListPositions runs on the filtered copy, not on the transaction's own item
                // list.
                list?.HandleListPositions();

                return list;
            }
        }

        /// <summary>
        /// The guest's open transaction, in NotPaid or Pending; null once it is Paid or when none
        /// exists.
        /// </summary>
        public CustomerTransaction CustomerTransaction
        {
            get
            {
                // If several transactions of this customer match, FirstOrDefault returns the first
                // one in list order.
                return PaymentSession?.Transaction?.CustomerTransactions
                    ?.FirstOrDefault(
                        t => t.CustomerId == AuthenticationService.CustomerId
                             && (t.CustomerTransactionStatus == CustomerTransaction.CustomerTransactionStatusEnum.NotPaid
                                 || t.CustomerTransactionStatus
                                 == CustomerTransaction.CustomerTransactionStatusEnum.Pending));
            }
        }

        async Task DoCheckChanges()
        {
            // With no transaction there is nothing to check, and IsLoading is left untouched.
            if (PaymentSession.Transaction == null)
            {
                return;
            }

            IsLoading = true;
            try
            {
                var changes = await PaymentService.CheckForChanges(PaymentSession.Transaction.TransactionId);
                // IsLoading is cleared before the hook runs, so the OnCheckChanges override sees
                // loading already off.
                IsLoading = false;
                await OnCheckChanges(changes.Value);
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        async Task DoCalculateDiscount()
        {
            if (PaymentSession.Transaction == null)
            {
                return;
            }

            IsLoading = true;
            try
            {
                // Success stores the result in DiscountLoyalty, which raises its change notice
                // through the protected setter.
                DiscountLoyalty = await PaymentService.CalculateDiscount(PaymentSession.Transaction.TransactionId);
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        async Task DoCheckout()
        {
            if (PaymentSession.Transaction == null)
            {
                return;
            }

            IsLoading = true;
            try
            {
                // The discount is requested only when both ApplyDiscount and Session.HavePrepaid
                // are true. For example, ApplyDiscount true with HavePrepaid false sends false.
                await PaymentService.Checkout(
                    PaymentSession.Transaction.TransactionId,
                    PaymentSession.ApplyDiscount && Session.HavePrepaid,
                    PaymentSession.RequestInvoice);

                // The reloaded transaction replaces the one inside the session. If the reload
                // returns null, later Do calls return at their null checks.
                PaymentSession.Transaction =
                    await PaymentService.GetForCustomer(PaymentSession.Transaction.TransactionId);

                if (PaymentSession.Transaction?.Items != null)
                {
                    // Items are reordered by their Order value so the list keeps a stable display
                    // order after each reload.
                    PaymentSession.Transaction.Items =
                        PaymentSession.Transaction.Items.OrderBy(i => i.Order).ToList();
                }

                // The PaymentSession setter does not run when only its Transaction changes, so the
                // derived properties are announced here by hand.
                RaisePropertyChanged(nameof(CustomerTransaction));
                RaisePropertyChanged(nameof(FilteredItems));

                IsLoading = false;
                await OnCheckout();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        async Task DoLock()
        {
            // Locking needs an item list as well as a transaction, because the loop below marks
            // items locally.
            if (PaymentSession?.Transaction?.Items == null)
            {
                return;
            }

            IsLoading = true;
            try
            {
                await PaymentService.LockItemsForPayment(PaymentSession.Transaction.TransactionId);

                // Local Locked flags are set only after the server lock succeeds; if
                // LockItemsForPayment throws, no flag changes.
                foreach (var item in
                    PaymentSession.Transaction.Items.Where(i => i.CustomerId == AuthenticationService.CustomerId))
                {
                    item.Locked = true;
                }

                await OnLocked();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        async void DoUnlock()
        {
            if (PaymentSession?.Transaction?.Items == null)
            {
                return;
            }

            IsLoading = true;
            try
            {
                // The server unlock and local flag reset happen only while the customer has an
                // open transaction that is not Paid and the payment has not failed. In any other
                // case this just clears IsLoading and calls OnUnlocked, leaving the items locked.
                if (CustomerTransaction != null
                    && CustomerTransaction.CustomerTransactionStatus
                    != CustomerTransaction.CustomerTransactionStatusEnum.Paid
                    && !PaymentSession.PaymentFailed)
                {
                    await PaymentService.UnlockItems(PaymentSession.Transaction.TransactionId);

                    foreach (var item in
                        PaymentSession.Transaction.Items.Where(i => i.CustomerId == AuthenticationService.CustomerId))
                    {
                        item.Locked = false;
                    }
                }

                IsLoading = false;
                await OnUnlocked();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        protected virtual Task OnCheckout()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnCheckChanges(bool result)
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnLocked()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnUnlocked()
        {
            return Task.CompletedTask;
        }

        public override async Task OnShowError(Exception e)
        {
            await base.OnShowError(e);
            // The base class handles the error first; only a ServiceException with Code 12105 also
            // navigates back to the first page.
            if (e is ServiceException serviceException)
            {
                if (serviceException.Code == 12105)
                {
                    await NavigationService.NavigateBackToFirstAsync();
                }
            }
        }

        protected virtual async void OnPaymentSessionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other session properties are ignored. Each change to these two flags
            // starts a full checkout and reload.
            if (e.PropertyName == nameof(PaymentSession.ApplyDiscount)
                || e.PropertyName == nameof(PaymentSession.RequestInvoice))
            {
                await DoCheckout();
            }
        }
    }
}
