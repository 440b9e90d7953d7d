/*
 * Chooses the first screen after loading: a forced-update prompt, a guest modal while nobody is
 * logged in, or the main page. It also starts AccountService at most once. On the guest path it
 * waits for a login status change, then runs OnLoaded again, which this time takes the logged-in
 * path unless an update is needed.
 */
using System.Threading.Tasks;
using JalsaLio.Services;
using JalsaLio.Services.Account;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Authentication.Events;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class LoadingViewModel : JalsaLio.Mvvm.LoadingViewModel
    {
        private readonly AuthenticationService _authenticationService;
        private bool _waitingLogin;
        private bool _accountInitialized;

        public LoadingViewModel(AuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
            _authenticationService.LoginStatusChanged += OnLoginStatusChanged;
        }

        /// <summary>
        /// Empty string when the platform reports no version.
        /// </summary>
        public string Version => VersionTracking.CurrentVersion ?? "";

        private async void OnLoginStatusChanged(object sender, LoginStatusChangedEventArgs e)
        {
            // A login counts only while the guest path is waiting. The flag is cleared before
            // OnLoaded runs again, so repeated events do not navigate twice.
            if (!_waitingLogin)
            {
                return;
            }

            if (e.IsLoggedIn)
            {
                _waitingLogin = false;
                await OnLoaded();
            }
        }

        public override async Task OnLoaded()
        {
            

            if (Session.NeedUpdate)
            {
               await AlertService.Show(AlertType.Confirm, Session.GetLabel("UPDATE_MESSAGE"), null, false, (()=>{
                    // The store link is read from configuration according to the platform; on
                    // other platforms, or when no link is configured, nothing is opened.
                    string appstorelink = "";
                    if(Device.RuntimePlatform == "iOS")
                        appstorelink = Session.GetConfigString("APPSTORE_LINK");
                    else if(Device.RuntimePlatform == "Android")
                        appstorelink = Session.GetConfigString("GOOGLE_PLAY_LINK");

                    if(!string.IsNullOrEmpty(appstorelink)){
                        Launcher.OpenAsync(appstorelink);
                    }

               }),Session.GetLabel("ALERT_ACCEPT"),null,null,true,true,false);
            }
            else if (!_authenticationService.IsLoggedIn)
            {
                // Set before the modal is shown, so a login that happens while the modal is open
                // is not missed.
                this._waitingLogin = true;
                await NavigationService.ShowModalAsync<GuestMainViewModel>();
                await InitAccountService();
            }
            else
            {
                await NavigationService.NavigateToAsync<MainViewModel>();
                await InitAccountService();
            }
        }

        private async Task InitAccountService()
        {
            // Both the guest and the logged-in branches call this, and after a guest login
            // OnLoaded calls it again; the flag keeps Init to a single call.
            if (_accountInitialized)
            {
                return;
            }

            _accountInitialized = true;
            var accountService = DependencyService.Resolve<AccountService>();
            await accountService.Init();
        }
    }
}
