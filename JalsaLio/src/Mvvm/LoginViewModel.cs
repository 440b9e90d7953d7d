/*
 * Drives a login form: an entity holds the username and password, a command signs in through the
 * authentication service, and subclasses react to each outcome through virtual hooks. The
 * command's availability is re-checked whenever the entity raises PropertyChanged, using the
 * entity's own IsValid rule. PrepareAsync pre-fills the username from the Akavache user-account
 * cache under "login_email", and a successful login writes it back under the same key and then
 * starts the SelviRel service. Failures are sorted by exception message into an error alert, the
 * password-expired hook, the too-many-attempts hook or the generic error display.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Akavache;
using System.Reactive.Linq;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Authentication.Entities;
using JalsaLio.Services.SelviRel;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace JalsaLio.Mvvm
{
	public abstract class LoginViewModel: JalsaLio.Mvvm.Base.BaseViewModel
	{
		private ICommand loginCommand;
		private JalsaLio.Services.Authentication.Entities.Login item;
		private bool rememberMe = true;

		public LoginViewModel()
		{
			this.Item = new JalsaLio.Services.Authentication.Entities.Login();
			// Hooks the entity so that typing a username or password re-evaluates CanDoLogin; the
			// handler casts Login to Command to call ChangeCanExecute.
			this.Item.PropertyChanged += this.OnItemPropertyChanged;
			this.AuthenticationService = Xamarin.Forms.DependencyService.Resolve<JalsaLio.Services.Authentication.AuthenticationService>();
			this.SelviRelService = Xamarin.Forms.DependencyService.Resolve<JalsaLio.Services.SelviRel.SelviRelService>();

			// CanDoLogin is the command's predicate, so the bound button stays disabled until the
			// entity reports itself valid.
			this.Login = new Command(
				async () =>
				{
					await this.DoLogin();
				},
				this.CanDoLogin);
		}

		protected JalsaLio.Services.Authentication.AuthenticationService AuthenticationService { get; }

		protected JalsaLio.Services.SelviRel.SelviRelService SelviRelService { get; }

		/* Properties */
		public ICommand Login
		{
			get => this.loginCommand;
			protected set
			{
				if (Equals(this.loginCommand, value))
				{
					return;
				}

				this.loginCommand = value;
				this.RaisePropertyChanged();
			}
		}

		public JalsaLio.Services.Authentication.Entities.Login Item
		{
			get => this.item;
			set
			{
				if (Equals(this.item, value))
				{
					return;
				}

				this.item = value;
				this.RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Indica si el usuario quiere mantenerse conectado o no
		/// </summary>
		public bool RememberMe
		{
			get => this.rememberMe;
			set
			{
				if (this.rememberMe == value)
				{
					return;
				}

				this.rememberMe = value;
				this.RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Default hooks finish at once; subclasses override them to navigate or react after each
		/// outcome.
		/// </summary>
		protected virtual Task OnLoggedIn()
		{
			return Task.FromResult(true);
		}

		protected virtual Task OnPasswordExpired()
		{
			return Task.FromResult(true);
		}

		protected virtual Task OnWrongPasswordExceeded()
		{
			return Task.FromResult(true);
		}

		/* Event handlers */
		public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			((Command)this.Login)?.ChangeCanExecute();
		}

		/* Helpers */
		public override async Task PrepareAsync(object navigationData)
		{
			await base.PrepareAsync(navigationData);

			try
			{
				// Akavache throws when the key was never stored, so the empty catch simply leaves
				// the username as it was on a first run or a failed read.
				this.Item.Username = await BlobCache.UserAccount.GetObject<string>("login_email");
			}
			catch
			{
			}
		}

		/* Commands */
		private async Task DoLogin()
		{
			this.IsLoading = true;

			try
			{
				await this.AuthenticationService.UserLogin(this.Item.Username, this.Item.Password, this.RememberMe);

				// Loading is cleared on both paths before any hook or alert is awaited.
				this.IsLoading = false;

				// Written only after UserLogin returns without throwing, so the next PrepareAsync
				// proposes the last username that signed in successfully.
				await BlobCache.UserAccount.InsertObject("login_email", this.Item.Username);

				this.SelviRelService.Start();

				await this.OnLoggedIn();
			}
			catch (System.Exception ex)
			{
				this.IsLoading = false;

				// Matches the exact message text; any other message, including a differently cased
				// one, falls through to OnShowError.
				if (ex.Message == "invalid_username_or_password")
				{
					await this.AlertService.Show(JalsaLio.Services.AlertType.Error, this.Session.GetLabel("INVALID_USERNAME_OR_PASSWORD"));
				}
				else if (ex.Message == "password_expired")
				{
					await this.OnPasswordExpired();
				}
				else if (ex.Message == "wrong_password_exceeded")
				{
					await this.OnWrongPasswordExceeded();
				}
				else
				{
					await this.OnShowError(ex);
				}
			}
		}

		private bool CanDoLogin()
		{
			return this.Item.IsValid();
		}
	}
}
