/*
 * Turns barcode scans into loyalty receipt submissions. The view binds ScanResult, IsScanning and
 * IsAnalyzing to a scanner. Each result pauses analysis and sends the decoded text to the loyalty
 * service on the main thread. The outcome is reported as success, not-found or another error, and
 * analysis is re-enabled after a five-second pause. Disposal turns scanning off and sets
 * IsDisposed, so later results are ignored.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Loyalty;
using Galdadex.Mvvm.Entities;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;

namespace Galdadex.Mvvm
{
    public class ScanViewModel : JalsaLio.Mvvm.Base.BaseViewModel
    {
        private bool _isScanning;
        private bool _isAnalyzing;
        private bool _isDisposed;

        LoyaltyService LoyaltyService { get; }
        public ScanViewModel()
        {
            LoyaltyService = DependencyService.Resolve<LoyaltyService>();
            ScanResult = new Command<Result>(DoScanResult);

            IsScanning = true;
            IsAnalyzing = true;

            Disposables.Add(() =>
            {
                IsScanning = false;
                IsAnalyzing = false;
                IsDisposed = true;
            });
        }

        void DoScanResult(Result result)
        {
            if (IsDisposed) return;

            // Cleared at once, before the main-thread hop, so bindings stop analysis while the
            // code is sent; DoSendCode sets it back.
            IsAnalyzing = false;
            // Scanner callbacks may arrive off the UI thread; the send, the alerts and the
            // navigation run on the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                string code = result.Text;
                await DoSendCode(code);
            });
        }

        private async Task DoSendCode(string code)
        {
            // An empty or null code returns before the delay at the end, so IsAnalyzing stays
            // false afterwards.
            if (string.IsNullOrEmpty(code)) return;
            IsLoading = true;

            try
            {
                await LoyaltyService.ReceiptScan(code);
                IsLoading = false;
                await AlertService.Show(JalsaLio.Services.AlertType.Ok, Session.GetLabel("SCAN_SUCCESS_MESSAGE"));
                await NavigationService.NavigateBackAsync();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                // A ServiceException with HTTP status 404 gets its own localized message; any
                // other exception, including other statuses, goes to OnShowError.
                if (ex is JalsaLio.Common.ServiceException serviceException &&
                    serviceException.HttpResponseMessage.StatusCode == HttpStatusCode.NotFound)
                {
                    await AlertService.Show(JalsaLio.Services.AlertType.Ok, Session.GetLabel("SCAN_SUCCESS_MESSAGE2"));
                }
                else
                {
                    await OnShowError(ex);
                }
            }
            // Reached after success, 404 and other errors alike. After success the page has
            // already navigated back, yet analysis is still resumed five seconds later.
            await Task.Delay(5000);
            IsAnalyzing = true;
        }

        public ICommand ScanResult { get; }

        public bool IsScanning
        {
            get => _isScanning;
            set
            {
                if (_isScanning == value) return;
                _isScanning = value;
                RaisePropertyChanged("IsScanning");
            }
        }

        public bool IsAnalyzing
        {
            get => _isAnalyzing;
            set
            {
                if (_isAnalyzing == value) return;
                _isAnalyzing = value;
                RaisePropertyChanged("IsAnalyzing");
            }
        }

        public bool IsDisposed
        {
            get => _isDisposed;
            set
            {
                if (_isDisposed == value) return;
                _isDisposed = value;
                RaisePropertyChanged("IsDisposed");
            }
        }
    }
}
