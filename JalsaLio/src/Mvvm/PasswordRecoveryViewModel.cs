/*
 * First step of password recovery: requests a PIN for the entered email and stores that email as
 * the temporary reset address, which the confirm step later clears with null. The Recover command
 * is enabled only while Email is non-empty and matches the REGEX_EMAIL pattern from session
 * configuration. Enablement is refreshed on every property change of this view model, and loading
 * is cleared on both success and failure before the hook or error display runs.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Customer;
using Xamarin.Forms;

using System.Text.RegularExpressions;

namespace JalsaLio.Mvvm
{
	public class PasswordRecoveryViewModel: BaseViewModel
	{
		private ICommand recoverCommand;
		private string email;

		public PasswordRecoveryViewModel()
		{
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

		/* OnHandlers */
		protected virtual Task OnRecovered()
		{
			return Task.CompletedTask;
		}

		/* Event handlers */
		public void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			((Command)this.Recover)?.ChangeCanExecute();
		}

		/* Commands */
		private async Task DoRecover()
		{
			this.IsLoading = true;

			try
			{
				// The email is stored only if the PIN request did not throw.
				await this.CustomerService.GetPin(this.Email);
				await this.CustomerService.AddTemporaryResetPasswordEmail(this.Email);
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
			// Checked first because Regex.IsMatch throws on a null input.
			bool cd = !string.IsNullOrEmpty(this.Email);
			if (cd)
			{
				// IsMatch finds the pattern anywhere in the text unless the configured pattern is
				// anchored.
				cd = Regex.IsMatch(this.Email, this.Session.GetConfigString("REGEX_EMAIL"));
			}

			return cd;
		}
	}
}
