/*
 * Abstract base view model for choosing invoice data, built on InvoiceDatasViewModel, that works
 * with a shared PaymentSession received in PrepareAsync. GetItems narrows the loaded entries to
 * those that carry a Pec or an Sdi value. On selection, OnItemSelected receives the session's
 * CustomerInvoiceData and SelectedItem is cleared.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Services.InvoiceData.Entities;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.InvoiceDatas;
using JalsaLio.Mvvm.Payments.Entities;

namespace JalsaLio.Mvvm.Payments
{
    public abstract class ChooseInvoiceDataViewModel : InvoiceDatasViewModel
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
            // OnItemSelected receives the session's current CustomerInvoiceData, not the
            // SelectedItem value.
            await OnItemSelected(PaymentSession.CustomerInvoiceData);

            SelectedItem = null;
        }

        protected virtual void OnPaymentSessionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override async Task<PaginationResponse<List<CustomerInvoiceData>>> GetItems(
            RequestOptions requestOptions)
        {
            var result = await base.GetItems(requestOptions);

            // A null response or null Data is returned as it is, without filtering.
            if (result?.Data == null)
            {
                return result;
            }

            // An entry is kept when at least one of Pec or Sdi is non-empty. For example, entries
            // with (Pec "", Sdi "x"), (Pec null, Sdi null) and (Pec "y", Sdi "") keep the first
            // and third.
            result.Data = result.Data.Where(x => !string.IsNullOrEmpty(x.Pec) || !string.IsNullOrEmpty(x.Sdi)).ToList();
            return result;
        }
    }
}
