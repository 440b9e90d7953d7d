/*
 * Lets the user join a transaction by scanning its QR code: each ZXing result sent through
 * ScanResult pauses analysis, looks the code up through the payment service on the main thread,
 * and opens the join page. IsScanning, IsAnalyzing and IsDisposed are bindable flags, and disposal
 * turns scanning off so later scan results are ignored.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Galdadex.Mvvm.Account.InvoiceDatas;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;

namespace Galdadex.Mvvm.Payments
{
    public class SearchTransactionViewModel : JalsaLio.Mvvm.Payments.SearchTransactionViewModel
    {
        public ICommand ScanResult { get; }

        private bool _isScanning;

        public bool IsScanning
        {
            get => _isScanning;
            set
            {
                if (_isScanning == value)
                    return;

                _isScanning = value;
                RaisePropertyChanged();
            }
        }

        private bool _isAnalyzing;

        public bool IsAnalyzing
        {
            get => _isAnalyzing;
            set
            {
                if (_isAnalyzing == value)
                    return;

                _isAnalyzing = value;
                RaisePropertyChanged();
            }
        }

        private bool _isDisposed;

        public bool IsDisposed
        {
            get => _isDisposed;
            set
            {
                if (_isDisposed == value)
                    return;

                _isDisposed = value;
                RaisePropertyChanged();
            }
        }

        public SearchTransactionViewModel()
        {
            this.ScanResult = new Command<Result>(this.DoScanResult);

            this.IsScanning = true;
            this.IsAnalyzing = true;

            // This cleanup sets the flags so a scan result that arrives after teardown is dropped
            // in DoScanResult.
            this.Disposables.Add(() =>
            {
                this.IsScanning = false;
                this.IsAnalyzing = false;

                this.IsDisposed = true;
            });
        }

        private void DoScanResult(Result result)
        {
            if (this.IsDisposed)
                return;

            // Pausing analysis before the lookup stops the scanner from firing again for the same
            // code while it is being handled.
            this.IsAnalyzing = false;

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var code = result.Text;
                await this.DoSendCode(code);
            });
        }

        /// <summary>
        /// Sends the user to this app's invoice data page.
        /// </summary>
        protected override async Task OpenInvoicePage()
        {
            await this.NavigationService.NavigateToAsync<InvoiceDatasViewModel>();
        }

        private async Task DoSendCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return;

            this.IsLoading = true;

            try
            {
                var transaction = await this.PaymentService.GetByQrCode(code);

                this.IsLoading = false;

                await this.NavigationService.NavigateToAsync<JoinTransactionViewModel>(transaction);
            }
            catch (System.Exception ex)
            {
                this.IsLoading = false;

                await this.OnShowError(ex);
            }

            // Analysis resumes five seconds after the lookup, whether it worked or failed, which
            // spaces out repeated scans of one code.
            await Task.Delay(5000);
            this.IsAnalyzing = true;
        }
    }
}
