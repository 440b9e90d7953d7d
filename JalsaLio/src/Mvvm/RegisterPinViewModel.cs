/*
 * Waits for the customer to confirm a PIN that was sent to Email, and lets them ask for a new PIN
 * for either registration or recovery. Checks are started by a timer, by the app resuming and by
 * InitializeAsync. Each check runs on the main thread and stops the timer while its request is
 * out. It restarts the timer only when the service answers negatively. A positive answer calls
 * OnPinChecked, whose base version sets _done so that later checks return at once. Disposal stops
 * the timer and detaches the resume and sleep handlers.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.SelviRel;
using JalsaLio.Services.Customer;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
    public abstract class RegisterPinViewModel : BaseViewModel
    {
        #region Services

        protected CustomerService CustomerService { get; }
        protected AuthenticationService AuthenticationService { get; }
        private AppLifeCycleService AppLifeCycleService { get; }

        #endregion

        #region Commands & Props

        private ICommand _reSendPin;
        public ICommand ReSendPin
        {
            get => _reSendPin; protected set
            {
                if (object.Equals(_reSendPin, value)) return;
                _reSendPin = value;
                RaisePropertyChanged(nameof(ReSendPin));
            }
        }

        private ICommand _reSendRecoverPin;
        public ICommand ReSendRecoverPin
        {
            get => _reSendRecoverPin; protected set
            {
                if (object.Equals(_reSendRecoverPin, value)) return;
                _reSendRecoverPin = value;
                RaisePropertyChanged(nameof(ReSendRecoverPin));
            }
        }

        private string _email;
        public string Email
        {
            get => _email; set
            {
                if (string.Equals(_email, value)) return;
                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        private string _pin;
        public string Pin
        {
            get => _pin; set
            {
                if (string.Equals(_pin, value)) return;
                _pin = value;
                RaisePropertyChanged(nameof(Pin));
            }
        }

        #endregion

        #region Custom Events

        /// <summary>
        /// _done is set only here, so an override that skips the base call leaves checking active
        /// and a later tick or resume calls the service again.
        /// </summary>
        protected virtual Task OnPinChecked() { _done = true; return Task.CompletedTask; }
        protected virtual Task OnPinSent() { return Task.CompletedTask; }

        #endregion

        #region Initialization

        public RegisterPinViewModel()
        {
            CustomerService = DependencyService.Resolve<CustomerService>();
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            AppLifeCycleService = DependencyService.Resolve<AppLifeCycleService>();

            // PIN_POLL_DELAY is read in seconds and turned into milliseconds: the default 10 gives
            // a 10000 ms interval. The timer starts disabled and is first enabled by a check that
            // comes back negative.
            _pollTimer = new Timer() { Interval = Session.GetConfigInt("PIN_POLL_DELAY", 10, true) * 1000, Enabled = false };
            _pollTimer.Elapsed += _pollTimer_Elapsed;

            // Runs when the view model is disposed, so the timer and the lifecycle service no
            // longer call into it.
            Disposables.Add(() =>
            {
                _pollTimer.Enabled = false;
                AppLifeCycleService.OnResume -= AppLifeCycleService_OnResume;
                AppLifeCycleService.OnSleep -= AppLifeCycleService_OnSleep;
            });

            ReSendPin = new Command(async () => await DoReSendPin());
            ReSendRecoverPin = new Command(async () => await DoReSendRecoverPin());

            AppLifeCycleService.OnResume += AppLifeCycleService_OnResume;

            AppLifeCycleService.OnSleep += AppLifeCycleService_OnSleep;
        }

        /// <summary>
        /// Returning to the app triggers an immediate check instead of waiting for the next tick.
        /// </summary>
        private void AppLifeCycleService_OnResume(object sender, System.EventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () => await DoCheckPin());
        }

        /// <summary>
        /// Only a negative check turns the timer back on, which happens through the check that the
        /// resume handler starts.
        /// </summary>
        private void AppLifeCycleService_OnSleep(object sender, System.EventArgs e)
        {
            _pollTimer.Enabled = false;
        }


        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            MainThread.BeginInvokeOnMainThread(async () => await DoCheckPin());

        }

        #endregion

        #region Events

        /// <summary>
        /// Elapsed on a System.Timers.Timer without a SynchronizingObject is raised on a
        /// thread-pool thread, so the check is posted to the main thread.
        /// </summary>
        private void _pollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () => await DoCheckPin());
        }
        #endregion

        #region Prepare
        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);
            // Only string data sets Email; any other value leaves Email unchanged.
            if (navigationData is string email)
            {
                Email = email;
            }

        }
        #endregion

        #region Check

        /// <summary>
        /// Both early returns leave the timer exactly as they found it.
        /// </summary>
        private async Task DoCheckPin()
        {
            if (_done) return;
            if (AuthenticationService.IsLoggedIn) return;
            try
            {
                // Disabling the timer first keeps a slow request from overlapping with the next
                // tick.
                _pollTimer.Enabled = false;

                var response = await CustomerService.CheckPin(Email);
                if (response.Value)
                {
                    await OnPinChecked();
                }
                else
                {
                    // The timer is re-armed only on a negative answer. After an exception it stays
                    // off until a resume starts a new check.
                    _pollTimer.Enabled = true;
                }

            }
            catch (System.Exception ex)
            {
                await OnShowError(ex);
            }
        }

        /// <summary>
        /// Registers the email again, records it as the temporary registration email, then calls
        /// UnlockHttps before OnPinSent. IsLoading is cleared on both paths before the follow-up
        /// call.
        /// </summary>
        private async Task DoReSendPin()
        {
            IsLoading = true;
            try
            {
                await CustomerService.PreRegister(Email);
                await CustomerService.AddTemporaryRegistrationEmail(Email);
                DependencyService.Resolve<SelviRelService>().UnlockHttps();
                IsLoading = false;
                await OnPinSent();
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }


        /// <summary>
        /// The recovery counterpart of DoReSendPin: it requests the PIN with GetPin and records the
        /// email as the temporary reset-password email.
        /// </summary>
        private async Task DoReSendRecoverPin()
        {
            IsLoading = true;
            try
            {
                await CustomerService.GetPin(Email);
                await CustomerService.AddTemporaryResetPasswordEmail(Email);
                DependencyService.Resolve<SelviRelService>().UnlockHttps();
                IsLoading = false;
                await OnPinSent();
            }
            catch (System.Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        #endregion



        #region Private
        private Timer _pollTimer;
        private bool _done;


        #endregion
    }
}
