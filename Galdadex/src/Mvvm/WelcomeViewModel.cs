/*
 * Drives the welcome tutorial and its entry points. On initialization, a logged-out user with a
 * pending password reset email is sent to the recovery PIN page. Otherwise a pending registration
 * email leads to the registration PIN page; with neither, the welcome page stays. The carousel
 * holds three fixed tutorial items, and both commands share ActionInProgress so only one
 * navigation runs at a time.
 */
using System.Collections.Generic;
using JalsaLio;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Customer;
using static Galdadex.Components.TutorialDataTemplateSelector;
using Galdadex.Mvvm.Entities;
using Xamarin.Forms;
using Authentication_AuthenticationService = JalsaLio.Services.Authentication.AuthenticationService;

namespace Galdadex.Mvvm
{
    public class WelcomeViewModel : BaseViewModel
    {
        public WelcomeViewModel()
        {
            CustomerService = DependencyService.Resolve<CustomerService>();
            AuthenticationService = DependencyService.Resolve<Authentication_AuthenticationService>();

            OpenRegistration = new Command(OpenRegistrationPage);
            OpenLogin = new Command(OpenLoginPage);

            Items = new List<TutorialItem>
            {
                new TutorialItem
                {
                    Type = TutorialTypeEnum.Step1
                },
                new TutorialItem
                {
                    Type = TutorialTypeEnum.Step2
                },
                new TutorialItem
                {
                    Type = TutorialTypeEnum.Login
                }
            };
        }

        public override async System.Threading.Tasks.Task InitializeAsync()
        {
            await base.InitializeAsync();
            // A logged-in user skips both resume checks.
            if (AuthenticationService.IsLoggedIn)
                return;

            // The reset email is checked before the registration email, so a pending reset wins
            // when both are stored.
            var resetPasswordEmail = await CustomerService.GetTemporaryResetPasswordEmail();
            if (!string.IsNullOrEmpty(resetPasswordEmail))
            {
                await NavigationService.NavigateToAsync<PasswordRecoveryPinViewModel>(resetPasswordEmail);
            }

            else
            {
                var existingEmail = await CustomerService.GetTemporaryRegistrationEmail();
                if (!string.IsNullOrEmpty(existingEmail))
                {
                    await NavigationService.NavigateToAsync<RegisterPinViewModel>(existingEmail);
                }
            }
        }


        private CustomerService CustomerService { get; }
        private Authentication_AuthenticationService AuthenticationService { get; }

        private bool _actionInProgress;

        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value) return;
                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }

        private List<TutorialItem> _items;

        public System.Windows.Input.ICommand OpenRegistration { get; }
        public System.Windows.Input.ICommand OpenLogin { get; }

        public List<TutorialItem> Items
        {
            get => _items;
            set
            {
                // List Equals compares references, so assigning the same instance raises nothing,
                // while a new list with equal contents still notifies.
                if (Equals(Items, value)) return;
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        async void OpenRegistrationPage()
        {
            // Ignores taps while any navigation started from this page is being awaited, because
            // both commands share the flag.
            if (ActionInProgress) return;

           ActionInProgress = true;
            await NavigationService.NavigateToAsync<PreRegisterViewModel>();
           ActionInProgress = false;
        }

        async void OpenLoginPage()
        {
            if (ActionInProgress) return;

           ActionInProgress = true;
            await NavigationService.NavigateToAsync<LoginViewModel>();
           ActionInProgress = false;
        }
    }
}
