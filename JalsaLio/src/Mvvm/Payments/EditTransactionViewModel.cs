/*
 * Drives a screen for splitting and paying one shared transaction: the current customer claims or
 * releases bill items and sees their own total, while the local copy is kept in step with the
 * server and with other customers. PrepareAsync takes the Transaction from navigation data, then
 * InitializeAsync refreshes it from the server and unlocks this customer's locked items.
 * Notification events for the same group either trigger a refresh or patch item owners in place,
 * always on the main thread. Selection changes are applied locally first and rolled back on
 * failure, and the disposal actions leave the group and exit the transaction.
 */
using JalsaLio.Common;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Payments.Entities;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Notification;
using JalsaLio.Services.Notification.Events;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.Store.Entities;
using JalsaLio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Payments
{
	public abstract class EditTransactionViewModel : BaseViewModel
	{
		public PaymentSession PaymentSession { get; } = new PaymentSession();

		/// <summary>
		/// Ids of items whose selection call is still in flight; DoRefresh copies membership into
		/// each fetched item's IsLoading, so a refresh arriving mid-call keeps the loading state on
		/// the new item objects.
		/// </summary>
		private readonly List<Guid> _loadingGuids = new List<Guid>();

		public EditTransactionViewModel()
		{
			AuthenticationService = DependencyService.Resolve<AuthenticationService>();
			PaymentService = DependencyService.Resolve<PaymentService>();
			NotificationService = DependencyService.Resolve<NotificationService>();

			NotificationService.ItemSelected += OnItemSelected;
			NotificationService.TransactionChanged += OnTransactionChanged;
			NotificationService.TransactionPayed += OnTransactionPayed;
			NotificationService.CustomerAdded += OnCustomerAdded;

			// Each subscription is paired with an unsubscribe action so disposal detaches the
			// handlers; the last two actions also leave the notification group and exit the
			// transaction.
			Disposables.Add(new Action(() => { NotificationService.ItemSelected -= OnItemSelected; }));
			Disposables.Add(new Action(() => { NotificationService.TransactionChanged -= OnTransactionChanged; }));
			Disposables.Add(new Action(() => { NotificationService.TransactionPayed -= OnTransactionPayed; }));
			Disposables.Add(new Action(() => { NotificationService.CustomerAdded -= OnCustomerAdded; }));
			Disposables.Add(new Action(async () => { await DoRemoveFromGroup(); }));
			Disposables.Add(new Action(async () => { await DoExit(); }));

			Refresh = new Command(async () => { await DoRefresh(); });
			Select = new Command<Item>(async (item) => { await DoSelect(item); });
		}

		protected AuthenticationService AuthenticationService { get; }
		protected PaymentService PaymentService { get; }
		protected NotificationService NotificationService { get; }

		ICommand refresh;
		public ICommand Refresh
		{
			get { return refresh; }
			protected set { if (Equals(refresh, value)) return; refresh = value; RaisePropertyChanged(nameof(Refresh)); }
		}
		ICommand select;
		public ICommand Select
		{
			get { return select; }
			protected set { if (Equals(select, value)) return; select = value; RaisePropertyChanged(nameof(Select)); }
		}

		/// <summary>
		/// Sums the prices of items assigned to the current customer, or 0 if the transaction or
		/// its items are missing; for items at 5 and 7 claimed by this customer and 3 by another,
		/// it is 12. Code that edits item owners must raise its change itself.
		/// </summary>
		public decimal Total => PaymentSession?.Transaction?.Items?
			.Where(t => t.CustomerId == AuthenticationService.CustomerId)
			.Sum(t => t.Price) ?? 0;
		public bool HaveSplitPayment => Session.HaveTableSplit;
		/// <summary>
		/// The current customer's open share of the bill, NotPaid or Pending only; null once it is
		/// paid or not yet made.
		/// </summary>
		public CustomerTransaction CustomerTransaction => PaymentSession?.Transaction?.CustomerTransactions?
			.FirstOrDefault(t => t.CustomerId == AuthenticationService.CustomerId &&
								 (t.CustomerTransactionStatus == CustomerTransaction.CustomerTransactionStatusEnum.NotPaid ||
								  t.CustomerTransactionStatus == CustomerTransaction.CustomerTransactionStatusEnum.Pending));

		/// <summary>
		/// Hooks for derived screens, awaited after a refresh or selection, after select-all, and
		/// after unlocking.
		/// </summary>
		protected virtual Task OnRefreshed() => Task.FromResult(true);
		protected virtual Task OnAllItemsSelected() => Task.FromResult(true);
		protected virtual Task OnUnlocked() => Task.FromResult(true);

		public async override Task PrepareAsync(object navigationData)
		{
			if (navigationData is Transaction transaction)
				PaymentSession.Transaction = transaction;

			await base.PrepareAsync(navigationData);
		}
		public async override Task InitializeAsync()
		{
			await DoRefresh();
			// Runs after the refresh so the lock check sees the server's current items; only items
			// assigned to this customer are considered.
			if (PaymentSession.Transaction?.Items != null &&
				PaymentSession.Transaction.Items.Where(i => i.CustomerId == AuthenticationService.CustomerId).Any(i => i.Locked))
				await DoUnlock();
			await base.InitializeAsync();
		}

		/// <summary>
		/// An item is selectable when it is unassigned or already this customer's, and still
		/// NotPayed; another customer's item is rejected even if unpaid.
		/// </summary>
		protected bool IsSelectable(Item item)
		{
			if (item.CustomerId != null && item.CustomerId != AuthenticationService.CustomerId)
				return false;
			return item.ItemStatus == Item.ItemStatusEnum.NotPayed;
		}

		#region Event Handlers
		private void OnCustomerAdded(object sender, CustomerAddedEventArgs e)
		{
			// Handlers switch to the main thread because they change bound state, and ignore
			// events whose GroupId is not this transaction's id.
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				if (e.GroupId != PaymentSession?.Transaction?.TransactionId) return;

				await DoRefresh();
			});
		}
		private void OnTransactionPayed(object sender, TransactionPayedEventArgs e)
		{
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				if (e.GroupId != PaymentSession?.Transaction?.TransactionId) return;

				await DoRefresh();
			});
		}
		private void OnTransactionChanged(object sender, TransactionChangedEventArgs e)
		{
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				if (e.GroupId != PaymentSession?.Transaction?.TransactionId) return;

				await DoRefresh();
			});
		}
		private void OnItemSelected(object sender, ItemSelectedEventArgs e)
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (e.GroupId != PaymentSession?.Transaction?.TransactionId) return;

				// Patches owners in place instead of refetching: a deselect clears CustomerId, a
				// select sets the event's customer; ids not in the local list are skipped.
				if (e.ItemSelected?.ItemIdList != null)
					foreach (var itemId in e.ItemSelected.ItemIdList)
						if (PaymentSession.Transaction?.Items?.FirstOrDefault(i => i.ItemId == itemId) is Item item)
							item.CustomerId = !e.ItemSelected.Selected ? null : e.ItemSelected?.CustomerId;

				RaisePropertyChanged(nameof(Total));
			});
		}
		#endregion

		private async Task DoExit()
		{
			if (PaymentSession.Transaction == null) return;

			try
			{
				// Exit is sent only while this customer has an open share and the payment did not
				// fail; afterwards the joined record for the PIN, which JoinTransactionViewModel
				// adds, is deleted whether or not Exit was sent.
				if (CustomerTransaction != null && 
					CustomerTransaction.CustomerTransactionStatus != CustomerTransaction.CustomerTransactionStatusEnum.Paid &&
					!PaymentSession.PaymentFailed)
					await PaymentService.Exit(PaymentSession.Transaction.TransactionId);

				await PaymentService.DeleteTransactionJoined(PaymentSession?.Transaction?.Pin);
			}
			catch (Exception exception)
			{
				await OnShowError(exception);
			}
		}
		private async Task DoRemoveFromGroup()
		{
			if (PaymentSession.Transaction == null) return;

			try
			{
				await NotificationService.RemoveFromGroup(PaymentSession.Transaction.TransactionId);
			}
			catch (Exception exception)
			{
				await OnShowError(exception);
			}
		}

		/// <summary>
		/// Asks the server to assign items to this customer, then mirrors it locally: with
		/// onlyUnselected only unassigned items are taken, otherwise every NotPayed item is set to
		/// this customer, whoever held it.
		/// </summary>
		protected async Task DoSelectAllItems(bool onlyUnselected)
		{
			if (PaymentSession.Transaction == null) return;

			IsLoading = true;
			try
			{
				await PaymentService.SelectAllItems(PaymentSession.Transaction.TransactionId, onlyUnselected);

				if (onlyUnselected)
					foreach (var item in PaymentSession.Transaction.Items.Where(i => i.CustomerId == null))
						item.CustomerId = AuthenticationService.CustomerId;
				else
					foreach (var item in PaymentSession.Transaction.Items.Where(i => i.ItemStatus == Item.ItemStatusEnum.NotPayed))
						item.CustomerId = AuthenticationService.CustomerId;

				IsLoading = false;
				await OnAllItemsSelected();
			}
			catch (Exception exception)
			{
				IsLoading = false;
				await OnShowError(exception);
			}
		}

		private async Task DoRefresh()
		{
			if (PaymentSession.Transaction == null) return;

			try
			{
				// The fetched transaction replaces the local one; if the server returns null,
				// later calls that need Transaction return early.
				PaymentSession.Transaction = await PaymentService.GetForCustomer(PaymentSession.Transaction.TransactionId);

				if (PaymentSession.Transaction != null && 
					PaymentSession.Transaction.Items != null)
				{
					// Items are ordered by Order before HandleListPositions runs on the sorted
					// list, then loading flags are restored from _loadingGuids.
					PaymentSession.Transaction.Items = PaymentSession.Transaction.Items.OrderBy(i => i.Order).ToList();
					PaymentSession.Transaction.Items.HandleListPositions();
					foreach (var item in PaymentSession.Transaction.Items)
						item.IsLoading = _loadingGuids.Contains(item.ItemId);
				}

				RaisePropertyChanged(nameof(Total));
				await OnRefreshed();
			}
			catch (Exception exception)
			{
				await OnShowError(exception);
			}
		}
		private async Task DoSelect(Item item)
		{
			// Selection only applies when the table has a split payment; the owner is toggled
			// before the server call so the UI updates at once, and the catch restores
			// originalValue.
			if (!HaveSplitPayment || item == null) return;

			Guid? originalValue = item.CustomerId;
			try
			{
				if (!IsSelectable(item)) return;

				item.IsLoading = true;
				_loadingGuids.Add(item.ItemId);

				var customerId = AuthenticationService.CustomerId;
				// Toggle: an item owned by this customer becomes unassigned, an unassigned one
				// becomes this customer's.
				if (item.CustomerId == customerId)
					item.CustomerId = null;
				else
					item.CustomerId = customerId;

				await PaymentService.SelectItem(item.TransactionId, item.ItemId);

				_loadingGuids.Remove(item.ItemId);
				item.IsLoading = false;
				RaisePropertyChanged(nameof(Total));

				await OnRefreshed();
			}
			catch (Exception exception)
			{
				item.CustomerId = originalValue;
				_loadingGuids.Remove(item.ItemId);
				item.IsLoading = false;
				await OnShowError(exception);
			}
		}
		private async Task DoUnlock()
		{
			if (PaymentSession?.Transaction?.Items == null) return;

			IsLoading = true;
			try
			{
				// The server unlock and the local Locked reset happen only with an open share and
				// no failed payment; OnUnlocked runs either way.
				if (CustomerTransaction != null && 
					CustomerTransaction.CustomerTransactionStatus != CustomerTransaction.CustomerTransactionStatusEnum.Paid &&
					!PaymentSession.PaymentFailed)
				{
					await PaymentService.UnlockItems(PaymentSession.Transaction.TransactionId);

					foreach (var item in PaymentSession.Transaction.Items.Where(i => i.CustomerId == AuthenticationService.CustomerId))
						item.Locked = false;
				}

				IsLoading = false;
				await OnUnlocked();
			}
			catch (Exception exception)
			{
				IsLoading = false;
				await OnShowError(exception);
			}
		}

		public async override Task OnShowError(Exception exception)
		{
			await base.OnShowError(exception);

			// After the base handler shows the error, service code 12105 also sends the user back
			// to the first page.
			if (exception is ServiceException serviceException && serviceException.Code == 12105)
				await NavigationService.NavigateBackToFirstAsync();
		}
	}
}
