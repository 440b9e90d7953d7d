/*
 * Collects registration data in a Register entity and enables the Register command only while that
 * entity reports itself valid. Running the command registers the customer and then logs them in
 * with the same email and password. Any property change on Item refreshes the command's
 * CanExecute. Subclasses react through OnRegistered, OnLoggedIn and OnLoginError.
 */
using Akavache;
using JalsaLio.Mvvm.Base;
using JalsaLio.NativeServices;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.SelviRel;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Customer.Entities;
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
    public abstract class RegisterViewModel : BaseViewModel
    {
        #region Services

        protected CustomerService CustomerService { get; }
        protected AuthenticationService AuthenticationService { get; }
        protected SelviRelService SelviRelService { get; }

        #endregion

        #region Commands & Props

        private ICommand _register;
        public ICommand Register
        {
            get => _register; protected set
            {
                if (object.Equals(_register, value)) return;
                _register = value;
                RaisePropertyChanged(nameof(Register));
            }
        }

        private Register _item;
        public Register Item
        {
            get => _item; set
            {
                if (object.Equals(_item, value)) return;
                _item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }

        #endregion

        #region Custom Events

        protected virtual Task OnRegistered() { return Task.FromResult(true); }

        protected virtual Task OnLoggedIn() { return Task.FromResult(true); }

        protected virtual Task OnLoginError() { return Task.FromResult(true); }

        #endregion

        #region Initialization

        public RegisterViewModel()
        {
            _facebookService = DependencyService.Resolve<IFacebookService>();
            Item = new Register();
            // Only the Item created here is subscribed. An Item assigned later through the setter
            // does not drive the command state.
            Item.PropertyChanged += OnItemPropertyChanged;
            CustomerService = DependencyService.Resolve<CustomerService>();
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            SelviRelService = DependencyService.Resolve<SelviRelService>();

            // CanDoRegister is evaluated whenever ChangeCanExecute is raised from
            // OnItemPropertyChanged.
            Register = new Command(async () => await DoRegister(), CanDoRegister);
        }

        #endregion

        #region Prepare
        /// <summary>
        /// The email is stored before the base preparation runs.
        /// </summary>
        public override async Task PrepareAsync(object navigationData)
        {
            if (navigationData is string email)
            {
                Item.Email = email;
            }

            await base.PrepareAsync(navigationData);
        }

        #endregion

        #region Events
        /// <summary>
        /// Reacts to every property name, so the Register command's CanExecute is re-evaluated
        /// after any edit to Item.
        /// </summary>
        public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (Register as Command)?.ChangeCanExecute();
        }
        #endregion


        #region Actions

        /// <summary>
        /// The steps are: register, clear the temporary registration email by passing null, log the
        /// registration, clear IsLoading, call OnRegistered, then log in. A failed registration
        /// skips the login, while login failures are handled inside DoLogin.
        /// </summary>
        private async Task DoRegister()
        {
            IsLoading = true;

            try
            {
                await CustomerService.Register(Item);
                await CustomerService.AddTemporaryRegistrationEmail(null);
                _facebookService.LogRegistration();
                IsLoading = false;
                await OnRegistered();
                await DoLogin();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        private async Task DoLogin()
        {
            IsLoading = true;
            try
            {
                await AuthenticationService.UserLogin(Item.Email, Item.Password, true);
                // The email is cached under "login_email" in the user-account store only after a
                // successful login.
                await BlobCache.UserAccount.InsertObject("login_email", Item.Email);

                // Started only after the login call has returned.
                SelviRelService.Start();
                IsLoading = false;

                await OnLoggedIn();

            }
            catch (Exception ex)
            {
                // At this point registration has already succeeded, so only the login step failed.
                // The error is shown first and OnLoginError runs afterwards.
                IsLoading = false;
                await OnShowError(ex);
                await OnLoginError();
            }
        }

        #endregion

        #region Private

        private readonly IFacebookService _facebookService;

        /// <summary>
        /// Validity is decided entirely by Register.IsValid.
        /// </summary>
        private bool CanDoRegister()
        {
            return Item.IsValid();
        }

        #endregion
    }
}
