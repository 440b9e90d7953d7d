/*
 * Prepares joining a shared transaction: PrepareAsync takes the Transaction from navigation data,
 * InitializeAsync loads its store, and the Join command stays disabled until both are present.
 * Joining calls the server, records the PIN as joined and subscribes to the transaction's
 * notification group; a service error with code 12012 becomes a question to the user, whose
 * acceptance retries the join with force.
 */
using JalsaLio.Common;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Notification;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.Store;
using JalsaLio.Services.Store.Entities;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Payments
{
	public abstract class JoinTransactionViewModel : BaseViewModel
	{
		public JoinTransactionViewModel()
		{
			PaymentService = DependencyService.Resolve<PaymentService>();
			StoreService = DependencyService.Resolve<StoreService>();
			NotificationService = DependencyService.Resolve<NotificationService>();

			Join = new Command(async () => { await DoJoin(); }, CanJoin);
			Refresh = new Command(async () => { await DoRefresh(); });

			// Any property change re-evaluates Join's CanExecute, so setting Store after the
			// refresh enables the command.
			PropertyChanged += OnBasePropertyChanged;
			Disposables.Add(new Action(() => { PropertyChanged -= OnBasePropertyChanged; }));
		}

		protected PaymentService PaymentService { get; }
		protected StoreService StoreService { get; }
		protected NotificationService NotificationService { get; }

		ICommand join;
		public ICommand Join
		{
			get { return join; }
			protected set { if (Equals(join, value)) return; join = value; RaisePropertyChanged(nameof(Join)); }
		}
		ICommand refresh;
		public ICommand Refresh
		{
			get { return refresh; }
			protected set { if (Equals(refresh, value)) return; refresh = value; RaisePropertyChanged(nameof(Refresh)); }
		}

		Transaction transaction;
		public Transaction Transaction
		{
			get { return transaction; }
			private set { if (Equals(transaction, value)) return; transaction = value; RaisePropertyChanged(nameof(Transaction)); }
		}
		Store store;
		public Store Store
		{
			get { return store; }
			private set { if (Equals(store, value)) return; store = value; RaisePropertyChanged(nameof(Store)); }
		}
		/// <summary>
		/// Set once the user accepts the force question; it then stays true for any later join
		/// attempt.
		/// </summary>
		bool force;
		protected bool Force
		{
			get { return force; }
			set { if (force == value) return; force = value; RaisePropertyChanged(nameof(Force)); }
		}

		protected virtual Task OnJoined() => Task.FromResult(true);
		protected virtual Task OnRefreshed() => Task.FromResult(true);

		public async override Task PrepareAsync(object navigationData)
		{
			if (navigationData is Transaction)
				Transaction = (Transaction)navigationData;

			await base.PrepareAsync(navigationData);
		}
		public async override Task InitializeAsync()
		{
			await DoRefresh();
			await base.InitializeAsync();
		}

		protected virtual void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			((Command)Join)?.ChangeCanExecute();
		}

		/// <summary>
		/// Needs Transaction set by PrepareAsync; if it is null the dereference throws and the
		/// error goes through OnShowError.
		/// </summary>
		private async Task DoRefresh()
		{
			IsLoading = true;
			try
			{
				Store = await StoreService.GetById(Transaction.StoreId);
				IsLoading = false;
				await OnRefreshed();
			}
			catch (Exception exception)
			{
				IsLoading = false;
				await OnShowError(exception);
			}
		}
		private async Task DoJoin()
		{
			if (Transaction == null) return;

			IsLoading = true;
			try
			{
				// The join is forced when the user asked for it or when this PIN and transaction
				// are already recorded as joined.
				var force = Force || await PaymentService.IsTransactionJoined(Transaction.Pin, Transaction.TransactionId);
				await PaymentService.Join(Transaction.TransactionId, force);
				await PaymentService.AddTransactionJoined(Transaction.Pin, Transaction.TransactionId);
				await NotificationService.AddToGroup(Transaction.TransactionId);
				IsLoading = false;
				await OnJoined();
			}
			catch (Exception exception)
			{
				IsLoading = false;
				// For code 12012 the generic error is replaced by the force question, and the
				// retry runs inside the dialog's accept callback.
				if (exception is ServiceException serviceException && serviceException.Code == 12012)
				{
					await AskToForce();
					return;
				}
				await OnShowError(exception);
			}
		}

		private async Task AskToForce()
		{
			var message = Session.GetLabel("JOIN_TRANSACTION_FORCE");

			await AlertService.Show(Services.AlertType.Question, message,
				showTwoButtons: true, accept: async () =>
				{
					Force = true;
					await DoJoin();
				});
		}

		/// <summary>
		/// Store is only set by DoRefresh, so Join stays disabled until the store has loaded.
		/// </summary>
		private bool CanJoin() => Transaction != null && Store != null;
	}
}
