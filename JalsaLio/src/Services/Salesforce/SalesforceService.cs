/*
 * Connects the native Salesforce service to the app's account, login and loyalty services. A push
 * token reported by the native side is forwarded to subscribers. It is registered with the loyalty
 * service right away if the user is logged in and a brand is set; otherwise it is kept in
 * _tokenToSend until Start or a login status change retries it. Separately, the customer's
 * CouponingCustomerId is handed to the native service as the contact key, but only once both the
 * Initialized event has fired and a key is known. Failures are reported to App Center instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Akavache;
using System.Reactive.Linq;
using JalsaLio.Common;
using JalsaLio.NativeServices;
using JalsaLio.Services.Account;
using JalsaLio.Services.Account.Events;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Authentication.Events;
using JalsaLio.Services.Loyalty;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalsaLio.Services.Salesforce
{
    public class SalesforceService
    {
        private readonly ISalesforceService _salesforceService;
        private readonly AccountService _accountService;
        private readonly LoyaltyService _loyaltyService;
        private readonly AuthenticationService _authenticationService;
        private readonly Options _options;

        /// <summary>
        /// These three fields are shared by the event handlers: the last known contact key, whether
        /// native initialization has completed, and a token still waiting to be registered.
        /// </summary>
        private string _contactKey;
        private bool _initialized;
        private string _tokenToSend;
        public event EventHandler<NotificationTokenEventArgs> NotificationTokenChanged;

        /// <summary>
        /// All dependencies come from DependencyService, and the handlers are attached here, so
        /// native events raised before construction are not seen.
        /// </summary>
        public SalesforceService()
        {
            _salesforceService = DependencyService.Resolve<ISalesforceService>();
            _salesforceService.Initialized += OnInitialized;
            _salesforceService.NotificationTokenChanged += OnNotificationTokenChanged;
            _accountService = DependencyService.Resolve<AccountService>();
            _accountService.CustomerChanged += OnCustomerChanged;
            _loyaltyService = DependencyService.Resolve<LoyaltyService>();
            _authenticationService = DependencyService.Resolve<AuthenticationService>();
            _options = DependencyService.Resolve<Options>();
            _authenticationService.LoginStatusChanged += _authenticationService_LoginStatusChanged;
        }

        /// <summary>
        /// This runs on any login status change, not only on login. SendToken checks only BrandId,
        /// so a pending token can be sent at this point.
        /// </summary>
        private async void _authenticationService_LoginStatusChanged(object sender, LoginStatusChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_tokenToSend))
            {
                await SendToken(_tokenToSend);
            }
        }

        public async void Start()
        {
            if (!string.IsNullOrEmpty(_tokenToSend))
            {
                await SendToken(_tokenToSend);
            }
        }

        /// <summary>
        /// Registers the token only if it differs from the one cached under
        /// "lastNotificationToken". For example, a refreshed token "B" after a cached "A" triggers
        /// RegisterDevice, then overwrites the cache with "B". _tokenToSend is cleared only when
        /// BrandId is set and nothing throws. With an empty brand, or when RegisterDevice fails,
        /// the token stays pending for the next retry.
        /// </summary>
        private async Task SendToken(string token)
        {
            try
            {
                if (_options.BrandId != Guid.Empty)
                {
                    string currentToken = null;
                    try
                    {
                        // Akavache throws KeyNotFoundException when nothing is cached yet. The
                        // empty catch turns that, and any other read failure, into null, which
                        // forces a registration.
                        currentToken = await BlobCache.UserAccount.GetObject<string>("lastNotificationToken");
                    }
                    catch
                    {
                    }
                    if (currentToken != token)
                    {
                        await _loyaltyService.RegisterDevice(token);
                        // The cache is written only after RegisterDevice succeeds, so a failed
                        // registration is retried even for the same token.
                        await BlobCache.UserAccount.InsertObject("lastNotificationToken", token);
                    }
                    _tokenToSend = null;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "Message", "Error registering device" },
                    { "Token", token }
                });
            }
        }

        /// <summary>
        /// A null customer sets the key to null. SetContactKey then does nothing, so the native
        /// side keeps whatever key it last received.
        /// </summary>
        private void OnCustomerChanged(object sender, CustomerChangedEventArgs e)
        {
            _contactKey = e.Customer?.CouponingCustomerId;
            SetContactKey();
        }

        /// <summary>
        /// Initialization and the customer can arrive in either order. Both handlers call
        /// SetContactKey, and whichever completes the pair performs the call.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            _initialized = true;
            SetContactKey();
        }

        private void SetContactKey()
        {
            try
            {
                if (_initialized && !string.IsNullOrEmpty(_contactKey))
                {
                    _salesforceService.SetContactKey(_contactKey);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "Message", "Can't set salesforce contact key" }
                });
            }
        }

        /// <summary>
        /// Subscribers are notified synchronously on the calling thread; the send decision is then
        /// dispatched to the main thread. An empty token is neither sent nor stored, so an earlier
        /// pending token survives it.
        /// </summary>
        private void OnNotificationTokenChanged(object sender, NotificationTokenEventArgs e)
        {
            NotificationTokenChanged?.Invoke(this, e);

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (!string.IsNullOrEmpty(e.Token))
                {
                    if (_authenticationService.IsLoggedIn && _options.BrandId != Guid.Empty)
                    {
                        await SendToken(e.Token);
                    }
                    else
                    {
                        _tokenToSend = e.Token;
                    }
                }
            });
        }

        /// <summary>
        /// Exceptions from native initialization are logged and swallowed. Successful completion is
        /// signalled later through the Initialized event, not by this method returning.
        /// </summary>
        internal void Init()
        {
            try
            {
                _salesforceService.Init();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "Message", "Salesforce initialization error" }
                });
            }
        }

    }
}
