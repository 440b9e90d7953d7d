/*
 * Second step of password recovery: takes the email as navigation data, collects a new password
 * twice and submits it through the customer service. The Recover command is re-evaluated on every
 * PropertyChanged of this view model, so editing either password field re-checks that they match.
 * After a successful reset the stored temporary reset email is cleared by passing null, then
 * OnRecovered lets subclasses continue; any failure clears loading and goes to OnShowError.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Customer;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
	public class PasswordRecoveryConfirmViewModel: JalsaLio.Mvvm.Base.BaseViewModel
	{
		private ICommand recoverCommand;
		private string email;
		private string password;
		private string repeatPassword;

		public PasswordRecoveryConfirmViewModel()
		{
			// Listens to its own notifications, so any property raised through
			// RaisePropertyChanged, including IsLoading, refreshes the command state.
			this.PropertyChanged += this.OnBasePropertyChanged;

			/* Obtención de dependencias */
			this.CustomerService = DependencyService.Resolve<CustomerService>();

			/* Comandos */
			this.Recover = new Command(
				async () =>
				{
					await this.DoRecover();
				},
				this.CanDoRecover);
		}

		public override async Task PrepareAsync(object navigationData)
		{
			await base.PrepareAsync(navigationData);

			// Navigation data that is not a string leaves Email unchanged.
			if (navigationData is string s)
			{
				this.Email = s;
			}
		}

		/* Services */
		protected CustomerService CustomerService { get; }

		/* Properties */
		public ICommand Recover
		{
			get => this.recoverCommand;
			protected set
			{
				if (Equals(this.recoverCommand, value))
				{
					return;
				}

				this.recoverCommand = value;
				this.RaisePropertyChanged();
			}
		}

		public string Email
		{
			get => this.email;
			set
			{
				if (string.Equals(this.email, value))
				{
					return;
				}

				this.email = value;
				this.RaisePropertyChanged();
			}
		}

		public string Password
		{
			get => this.password;
			set
			{
				if (string.Equals(this.password, value))
				{
					return;
				}

				this.password = value;
				this.RaisePropertyChanged();
			}
		}

		public string RepeatPassword
		{
			get => this.repeatPassword;
			set
			{
				if (string.Equals(this.repeatPassword, value))
				{
					return;
				}

				this.repeatPassword = value;
				this.RaisePropertyChanged();
			}
		}

		/* Commands */
		private async Task DoRecover()
		{
			this.IsLoading = true;

			try
			{
				await this.CustomerService.ResetPassword(this.Email, this.Password);
				// Runs only after ResetPassword succeeds; if the reset throws, the temporary email
				// stays stored.
				await this.CustomerService.AddTemporaryResetPasswordEmail(null);
				this.IsLoading = false;

				await this.OnRecovered();
			}
			catch (System.Exception ex)
			{
				this.IsLoading = false;
				await this.OnShowError(ex);
			}
		}

		private bool CanDoRecover()
		{
			// Ordinal, case-sensitive match with a non-empty password: "abc" and "abc" enable the
			// command, "abc" and "ABC" do not, and two empty fields do not either.
			return !string.IsNullOrEmpty(this.Password) && this.Password == this.RepeatPassword;
		}

		protected virtual Task OnRecovered()
		{
			return Task.CompletedTask;
		}

		protected virtual Task OnPinSent()
		{
			return Task.CompletedTask;
		}

		/* Event handlers */
		public void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			((Command)this.Recover)?.ChangeCanExecute();
		}
	}
}
