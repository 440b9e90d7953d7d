/*
 * Shows the connectivity status reported by SelviRelService and re-reads it once per second.
 * Polling starts in PrepareAsync and stops when the view model is disposed. IsChecking,
 * IsConnected and IsError have no fields of their own; they are derived from Status and notified
 * together with it.
 */
using SelviRel;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.SelviRel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
    public class WifiViewModel : BaseViewModel
    {
        #region Services
        private readonly SelviRelService _selviRelService;

        #endregion

        #region Commands & Props

        private ConnectivityStatus _status;
        public ConnectivityStatus Status
        {
            get => _status; set
            {
                if (_status == value) return;
                // The derived flags are announced here because they change whenever Status does.
                _status = value;
                RaisePropertyChanged(nameof(IsChecking));
                RaisePropertyChanged(nameof(IsError));
                RaisePropertyChanged(nameof(IsConnected));
                RaisePropertyChanged(nameof(Status));
            }
        }

        public bool IsChecking { get => Status == ConnectivityStatus.Checking; }
        public bool IsConnected { get => Status == ConnectivityStatus.Online; }
        /// <summary>
        /// Any status other than Checking or Online counts as an error.
        /// </summary>
        public bool IsError { get => !IsChecking && !IsConnected; }
        #endregion

        #region Initialization

        public WifiViewModel()
        {
            _selviRelService = DependencyService.Resolve<SelviRelService>();
            // The flag is set here, but the loop itself starts in PrepareAsync. Disposal clears
            // the flag, and the loop exits at its next check.
            _isStatusUpdateRunning = true;
            Status = ConnectivityStatus.Checking;

            Disposables.Add(() =>
            {
                _isStatusUpdateRunning = false;
            });
        }
        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);
            StatusUpdate();
        }
        #endregion

        #region Private
        private bool _isStatusUpdateRunning;

        /// <summary>
        /// Declared async void, so PrepareAsync starts the loop without awaiting it. The loop
        /// re-raises the flags on every pass, even when GetStatus returns the same value and the
        /// setter raised nothing.
        /// </summary>
        private async void StatusUpdate()
        {
            while (_isStatusUpdateRunning)
            {
                Status = _selviRelService.GetStatus();
                RaisePropertyChanged(nameof(IsChecking));
                RaisePropertyChanged(nameof(IsError));
                RaisePropertyChanged(nameof(IsConnected));
                // After disposal, the pending delay of at most one second still completes before
                // the loop sees the cleared flag and stops.
                await Task.Delay(1000);
            }
        }


        #endregion


    }
}
