/*
 * Backs the final registration form. Three commands let the view open the privacy and regulation
 * documents, whose ids come from session configuration, and dismiss the keyboard on swipe.
 * Overrides of base hooks show a completion alert after registration and close the modal on a
 * successful login. On a login failure they push the login page and clear the back stack.
 */
using System;
using System.Threading.Tasks;
using JalsaLio;
using JalsaLio.Mvvm.Entities;
using JalsaLio.Services.Customer.Entities;
using Galdadex.Mvvm.Entities;
using Galdadex.NativeServices;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class RegisterViewModel : JalsaLio.Mvvm.RegisterViewModel
    {
        private System.Windows.Input.ICommand _openPrivacy;
        private System.Windows.Input.ICommand _openRegulation;
        private System.Windows.Input.ICommand _swipe;

        public RegisterViewModel()
        {
            OpenPrivacy = new Command(async () => await DoOpenPrivacy());
            OpenRegulation = new Command(async () => await DoOpenRegulation());
            Swipe = new Command(DoSwipe);
        }

        public System.Windows.Input.ICommand OpenPrivacy
        {
            get => _openPrivacy;
            // Setters are protected and skip equal values, so subclasses can swap commands and
            // bindings are notified only of real changes.
            protected set
            {
                if (Equals(_openPrivacy, value)) return;
                _openPrivacy = value;
                RaisePropertyChanged(nameof(OpenPrivacy));
            }
        }

        public System.Windows.Input.ICommand OpenRegulation
        {
            get => _openRegulation;
            protected set
            {
                if (Equals(_openRegulation, value)) return;
                _openRegulation = value;
                RaisePropertyChanged(nameof(OpenRegulation));
            }
        }

        public System.Windows.Input.ICommand Swipe
        {
            get => _swipe;
            protected set
            {
                if (Equals(_swipe, value)) return;
                _swipe = value;
                RaisePropertyChanged(nameof(Swipe));
            }
        }

        private async System.Threading.Tasks.Task DoOpenPrivacy()
        {
            // Guid.Parse throws if the configured string is null or not in a GUID format, and
            // nothing in this method catches it.
            var contentType = System.Guid.Parse(Session.GetConfigString("PRIVACY_FILE_ID"));
            var title = Session.GetLabel("PRIVACY_TITLE");
            // DocumentArgs carries the parsed id and the localized title as the navigation data
            // for DocumentViewModel.
            var args = new DocumentArgs(contentType, title);
            await NavigationService.NavigateToAsync<DocumentViewModel>(args);
        }

        private async System.Threading.Tasks.Task DoOpenRegulation()
        {
            // Same steps as DoOpenPrivacy, with the regulation file id and the regulation label.
            var contentType = System.Guid.Parse(Session.GetConfigString("REGULATION_FILE_ID")); ;
            var title = Session.GetLabel("REGISTER_REGULATION");
            var args = new DocumentArgs(contentType, title);
            await NavigationService.NavigateToAsync<DocumentViewModel>(args);
        }

        protected override async Task OnRegistered()
        {
            await base.OnRegistered();
            var text = Session.GetLabel("REGISTER_COMPLETED");
            await AlertService.Show(JalsaLio.Services.AlertType.Ok, text);
        }

        /// <summary>
        /// Does not call the base hook; it only closes the modal.
        /// </summary>
        protected override async Task OnLoggedIn()
        {
            await NavigationService.CloseModalAsync();
        }

        protected override async Task OnLoginError()
        {
            // Pushes the login page first, then clears the back stack behind it.
            await NavigationService.NavigateToAsync<LoginViewModel>();
            await NavigationService.RemoveBackStackAsync();
        }

        void DoSwipe()
        {
            // The keyboard service is resolved on each swipe rather than cached; the platform
            // implementation does the dismissing.
            var keyboard = DependencyService.Get<IKeyboardService>();
            keyboard.DismissKeyboard();
        }
    }
}
