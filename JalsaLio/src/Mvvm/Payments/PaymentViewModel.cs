/*
 * Base view model for showing a transaction the customer has paid, held as a PaymentItem, and for
 * opening its invoice or receipt. After the base PrepareAsync has run, PrepareAsync reads Item and
 * builds the list of items this customer paid, then re-checks the OpenInvoice command. OpenInvoice
 * has two paths. For take-away transactions it asks the take-away service to send a receipt.
 * Otherwise it fetches the customer transaction again and opens its invoice URL in the browser, or
 * shows a message when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.TakeAway;
using JalsaLio.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Payments
{
    public abstract class PaymentViewModel : BaseShowViewModel<PaymentItem>
    {
        private AuthenticationService AuthenticationService { get; }

        private TakeAwayService TakeAwayService { get; }

        private PaymentService PaymentService { get; }

        private List<Item> _customerItems;

        public List<Item> CustomerItems
        {
            get => _customerItems;
            set
            {
                if (Equals(CustomerItems, value)) return;
                _customerItems = value;
                RaisePropertyChanged();
            }
        }

        private ICommand _openInvoice;

        public ICommand OpenInvoice
        {
            get => _openInvoice;
            protected set
            {
                if (Equals(_openInvoice, value)) return;
                _openInvoice = value;
                RaisePropertyChanged();
            }
        }

        public PaymentViewModel()
        {
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            TakeAwayService = DependencyService.Resolve<TakeAwayService>();
            PaymentService = DependencyService.Resolve<PaymentService>();
            // CanDoOpenInvoice is re-checked only at the end of PrepareAsync.
            OpenInvoice = new Command(async () => { await DoOpenInvoice(); }, CanDoOpenInvoice);
        }

        private async Task DoOpenInvoice()
        {
            // Take-away transactions get a receipt sent instead of an invoice opened, and the
            // method returns after this branch whether it succeeded or failed.
            if (Item?.Transaction?.TransactionType == Transaction.TransactionTypeEnum.TakeAway)
            {
                IsLoading = true;

                try
                {
                    await TakeAwayService.SendReceipt(Item.Transaction.TransactionId);

                    IsLoading = false;
                    await AlertService.Show(AlertType.Info, Session.GetLabel("PAYMENT_TAKEAWAY_RECEIPT_MESSAGE"));
                }
                catch (Exception e)
                {
                    IsLoading = false;
                    await OnShowError(e);
                }
                return;
            }

            // Without a customer transaction there is no invoice to look up.
            if (Item?.CustomerTransaction == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                var reqOptions = new RequestOptions();
                // The customer transaction is fetched again by id, with child entities included,
                // so the InvoiceUrl check below uses the server's copy rather than the navigation
                // data.
                reqOptions.FilterEqual("CustomerTransactionId", Item.CustomerTransaction.CustomerTransactionId.ToString());
                reqOptions.IncludeChild(true);

                var response = await PaymentService.GetAllTransactionForCustomer(reqOptions);

                // An empty result keeps the existing customer transaction.
                if (response.Data.Any())
                {
                    Item.CustomerTransaction = response.Data.FirstOrDefault();
                }

                IsLoading = false;

                // A missing or empty URL shows a message instead, and FromPayment picks which
                // label it uses.
                if (Item.CustomerTransaction != null && !string.IsNullOrEmpty(Item.CustomerTransaction.InvoiceUrl))
                {
                    await Browser.OpenAsync(Item.CustomerTransaction.InvoiceUrl);
                }
                else
                {
                    if (Item.FromPayment)
                    {
                        await AlertService.Show(AlertType.Question, Session.GetLabel("PAYMENT_NO_INVOICE2"));
                    }
                    else
                    {
                        await AlertService.Show(AlertType.Question, Session.GetLabel("PAYMENT_NO_INVOICE"));
                    }
                }
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        private bool CanDoOpenInvoice()
        {
            // Example: a transaction with GrandTotal 0 disables the command even when a customer
            // transaction is present.
            return Item?.CustomerTransaction != null && Item.Transaction.GrandTotal > 0;
        }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Table transactions list only the paid items of this customer that belong to this
            // customer transaction, ordered by Order. Other types list every paid item of the
            // customer in their original order.
            if (Item?.Transaction?.TransactionType == Transaction.TransactionTypeEnum.Table)
            {
                CustomerItems = Item?.Transaction?.Items?
                    .Where(i => i.CustomerId == AuthenticationService.CustomerId && i.CustomerTransactionId == Item.CustomerTransaction?.CustomerTransactionId && i.ItemStatus == JalsaLio.Services.Payment.Entities.Item.ItemStatusEnum.Payed)
                    .OrderBy(i => i.Order)
                    .ToList();
            }
            else
            {
                CustomerItems = Item?.Transaction?.Items?
                    .Where(i => i.CustomerId == AuthenticationService.CustomerId && i.ItemStatus == JalsaLio.Services.Payment.Entities.Item.ItemStatusEnum.Payed)
                    .ToList();
            }

            if (CustomerItems != null)
            {
                foreach (var i in CustomerItems)
                {
                    // A zero quantity is shown as 1.
                    if (i.Quantity == 0) i.Quantity = 1;
                }

                CustomerItems.HandleListPositions();
            }

            ((Command)OpenInvoice).ChangeCanExecute();
        }
    }
}
