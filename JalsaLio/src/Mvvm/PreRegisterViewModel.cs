/*
 * Starts registration by email: the address is checked against the REGEX_EMAIL configuration
 * pattern, sent as a pre-registration through the customer service and stored as the temporary
 * registration email. After both calls succeed, the SelviRel service's UnlockHttps runs and then
 * the OnPreRegistered hook, which subclasses must supply behaviour for since the class is
 * abstract. The command's availability is refreshed on every property change of this view model.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.SelviRel;
using JalsaLio.Services.Customer;
using Xamarin.Forms;

using System.Text.RegularExpressions;

namespace JalsaLio.Mvvm
{
	public abstract class PreRegisterViewModel: BaseViewModel
	{
		private ICommand preRegisterCommand;
		private string email;

		public PreRegisterViewModel()
		{
			// Any property raised on this object, including IsLoading, re-runs CanDoPreRegister.
			this.PropertyChanged += this.OnBasePropertyChanged;

			/* Obtención de dependencias */
			this.CustomerService = DependencyService.Resolve<CustomerService>();

			/* Comandos */
			this.PreRegister = new Command(
				async () =>
				{
					await this.DoPreRegister();
				},
				this.CanDoPreRegister);
		}

		/* Services */
		protected CustomerService CustomerService { get; }

		/* Properties */
		public ICommand PreRegister
		{
			get => this.preRegisterCommand;
			protected set
			{
				if (Equals(this.preRegisterCommand, value))
				{
					return;
				}

				this.preRegisterCommand = value;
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

		protected virtual Task OnPreRegistered()
		{
			return Task.CompletedTask;
		}

		/* Event handlers */
		public void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			((Command)this.PreRegister)?.ChangeCanExecute();
		}

		/* Commands */
		private async Task DoPreRegister()
		{
			this.IsLoading = true;

			try
			{
				await this.CustomerService.PreRegister(this.Email);
				await this.CustomerService.AddTemporaryRegistrationEmail(this.Email);

				// Resolved on demand rather than held like CustomerService; reached only when both
				// customer calls above succeeded.
				var selviRel = DependencyService.Resolve<SelviRelService>();
				selviRel.UnlockHttps();

				this.IsLoading = false;

				await this.OnPreRegistered();
			}
			catch (System.Exception ex)
			{
				// On failure no email is known to be stored and the hook is skipped; loading is
				// cleared before the error is shown.
				this.IsLoading = false;
				await this.OnShowError(ex);
			}
		}

		private bool CanDoPreRegister()
		{
			// The null or empty check guards Regex.IsMatch, which throws on a null input.
			bool cd = !string.IsNullOrEmpty(this.Email);
			if (cd)
			{
				cd = Regex.IsMatch(this.Email, this.Session.GetConfigString("REGEX_EMAIL"));
			}

			return cd;
		}
	}
}
