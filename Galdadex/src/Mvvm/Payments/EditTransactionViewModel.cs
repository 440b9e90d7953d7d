/*
 * Extends the shared transaction editor. It replaces the base Select, Pay and PayAll commands with
 * its own and adds a SelectionChanged command and a SelectedItem property. Any property change on
 * the view model re-evaluates CanPay and CanPayAll, so the buttons follow state such as Total and
 * the session's items. PayAll compares the unpaid, unlocked items that are the customer's own or
 * unassigned with all unpaid, unlocked items. If the totals match it goes straight to checkout;
 * otherwise it asks which set to pay.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Services.Entities;
using JalsaLio.Services.Payment.Entities;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Galdadex.Mvvm.Payments
{
	public class EditTransactionViewModel : JalsaLio.Mvvm.Payments.EditTransactionViewModel
	{
		public EditTransactionViewModel()
		{
			// Passes the tapped row's ItemData, not the list view's event args, to the base Select
			// command.
			Select = new Command<ItemTappedEventArgs>(args => base.Select.Execute(args.ItemData));
			SelectionChanged = new Command(DoSelectionChanged);
			Pay = new Command(DoPay, CanPay);
			PayAll = new Command(DoPayAll, CanPayAll);

			// Any property change updates CanExecute for Pay and PayAll, which keeps them in step
			// with state the base class changes. The matching unsubscribe is queued in
			// Disposables.
			PropertyChanged += OnBasePropertyChanged;
			Disposables.Add(() => PropertyChanged -= OnBasePropertyChanged);
		}

		private ICommand select;

		public new ICommand Select
		{
			get => select;
			protected set
			{
				if (Equals(select, value)) return;
				select = value;
				RaisePropertyChanged();
			}
		}

		public ICommand SelectionChanged { get; }

		private ICommand pay;

		public new ICommand Pay
		{
			get => pay;
			protected set
			{
				if (Equals(pay, value)) return;
				pay = value;
				RaisePropertyChanged();
			}
		}

		private ICommand payAll;

		public new ICommand PayAll
		{
			get => payAll;
			protected set
			{
				if (Equals(payAll, value)) return;
				payAll = value;
				RaisePropertyChanged();
			}
		}

		private Item selectedItem;

		public Item SelectedItem
		{
			get => selectedItem;
			set
			{
				if (Equals(selectedItem, value)) return;
				selectedItem = value;
				RaisePropertyChanged();
			}
		}

		public override async Task InitializeAsync()
		{
			await base.InitializeAsync();
		}

		private void OnBasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			((Command) Pay)?.ChangeCanExecute();
			((Command) PayAll)?.ChangeCanExecute();
		}

		private async void DoSelectionChanged()
		{
			// With split payment, a selectable item stays highlighted for 100 ms before the
			// selection is cleared; otherwise it is cleared at once.
			if (HaveSplitPayment && IsSelectable(SelectedItem))
				await Task.Delay(100);
			SelectedItem = null;
		}

		private void DoPay()
		{
			NavigationService.NavigateToAsync<CheckoutTransactionViewModel>(PaymentSession);
		}

		private async void DoPayAll()
		{
			var ownTotal = PaymentSession?.Transaction?.Items?.Where(i => i.ItemStatus == Item.ItemStatusEnum.NotPayed && !i.Locked && IsOwnOrUnassigned(i)).Sum(i => i.Price) ?? 0;
			var unpayedTotal = PaymentSession?.Transaction?.Items?.Where(i => i.ItemStatus == Item.ItemStatusEnum.NotPayed && !i.Locked).Sum(i => i.Price) ?? 0;
			// Equal totals mean no unpaid, unlocked item belongs to another customer. For example,
			// own items worth 10 and another customer's worth 5 give 10 against 15, so the choice
			// dialog is shown.
			if (unpayedTotal == ownTotal)
			{
				await DoSelectAllItems(true);
				await NavigationService.NavigateToAsync<CheckoutTransactionViewModel>(PaymentSession);
			}
			else
			{
				var title = string.Format(Session.GetLabel("EDIT_TRANSACTION_PAY_ALL_UNSELECTED"), ownTotal);
				var subtitle = string.Format(Session.GetLabel("EDIT_TRANSACTION_PAY_ALL_UNPAYED"), unpayedTotal);
				var options = new System.Collections.Generic.List<JalsaLio.Services.Entities.AlertChoiceItem>();
				// An option whose total is zero is left out. Cancel (tag 2) is always added and
				// matches no case in the switch, so it only closes the dialog.
				if (ownTotal > 0)
					options.Add(new JalsaLio.Services
						.Entities.AlertChoiceItem {Tag = 0, Title = title});
				if (unpayedTotal > 0)
					options.Add(new JalsaLio.Services
						.Entities.AlertChoiceItem {Tag = 1, Title = subtitle});
				options.Add(new JalsaLio.Services.Entities.AlertChoiceItem {Tag = 2, Title = Session.GetLabel("EDIT_TRANSACTION_CANCEL")});

				await AlertService.ShowChoice(Session.GetLabel("EDIT_TRANSACTION_PAY_ALL_MESSAGE"), Session.GetLabel("EDIT_TRANSACTION_PAY_ALL"), options, async result =>
				{
					switch (result.Tag)
					{
					case 0:
						await DoSelectAllItems(true);
						await NavigationService.NavigateToAsync<CheckoutTransactionViewModel>(PaymentSession);
						break;
					case 1:
						await DoSelectAllItems(false);
						await NavigationService.NavigateToAsync<CheckoutTransactionViewModel>(PaymentSession);
						break;
					}
				});
			}
		}

		private bool CanPay()
		{
			return Total > 0;
		}

		private bool CanPayAll()
		{
			// Without split payment PayAll is always enabled; with it, at least one unpaid,
			// unlocked item is needed.
			if (!HaveSplitPayment) return true;

			return PaymentSession?.Transaction?.Items?.Any(i => i.ItemStatus == Item.ItemStatusEnum.NotPayed && !i.Locked) ?? false;
		}

		private bool IsOwnOrUnassigned(Item item)
		{
			// Items with no customer count as the current customer's.
			if (!item.CustomerId.HasValue) return true;

			return item.CustomerId.Value == AuthenticationService.CustomerId;
		}
	}
}
