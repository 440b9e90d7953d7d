/*
 * Extends the shared login model with commands that open registration and password recovery, a
 * remember-me toggle, and a modal close after a successful login. An expired password and too many
 * wrong passwords both show an alert. Its accept action records the entered username as a
 * temporary reset email and then opens password recovery.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Customer;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class LoginViewModel : JalsaLio.Mvvm.LoginViewModel
    {
        private bool _actionInProgress;
        /// <summary>
        /// Guards the two navigation commands, so a second tap is ignored while a page opening is
        /// being awaited.
        /// </summary>
        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value)
                {
                    return;
                }

                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }
        
        public LoginViewModel()
        {
            OpenRegistration = new Command(OpenRegistrationPage);
            OpenPasswordRecovery = new Command(OpenPasswordRecoveryPage);
            ToggleRememberMe = new Command(DoRememberMe);
            
            CustomerService = DependencyService.Resolve<CustomerService>();
        }

        public ICommand OpenRegistration { get; }

        public ICommand OpenPasswordRecovery { get; }
        public ICommand ToggleRememberMe { get; }

        protected CustomerService CustomerService { get; }

        private async void OpenRegistrationPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<PreRegisterViewModel>();
            ActionInProgress = false;
        }

        private async void OpenPasswordRecoveryPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<PasswordRecoveryViewModel>();
            ActionInProgress = false;
        }

        private void DoRememberMe()
        {
            // Flips the inherited RememberMe value each time the command runs.
            RememberMe = !RememberMe;
        }

        protected override async Task OnLoggedIn()
        {
            await base.OnLoggedIn();
            // The base login handling runs first, then the current modal is closed.
            await NavigationService.CloseModalAsync();
        }

        protected override async Task OnPasswordExpired()
        {
            await AlertService.Show(AlertType.Warning, Session.GetLabel("PASSWORD_EXPIRED_MESSAGE"), accept: async () =>
            {
                // The username is stored before recovery opens, and if
                // AddTemporaryResetPasswordEmail throws, recovery does not open.
                // OpenPasswordRecoveryPage also returns without navigating while ActionInProgress
                // is set.
                await CustomerService.AddTemporaryResetPasswordEmail(Item.Username);
                OpenPasswordRecoveryPage();
            }, acceptTitle: Session.GetLabel("OPEN_RECOVER_PASSWORD_BUTTON"), showTwoButtons: true);
        }

        protected override async Task OnWrongPasswordExceeded()
        {
            await AlertService.Show(AlertType.Warning, Session.GetLabel("WRONG_PASSWORD_EXCEEDED_MESSAGE"), accept: async () =>
            {
                // The same flow as for an expired password, shown with a different message.
                await CustomerService.AddTemporaryResetPasswordEmail(Item.Username);
                OpenPasswordRecoveryPage();
            }, acceptTitle: Session.GetLabel("OPEN_RECOVER_PASSWORD_BUTTON"), showTwoButtons: true);
        }
    }
}
