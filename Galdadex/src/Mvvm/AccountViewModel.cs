/*
 * Drives the account menu. The constructor resolves the services and fills Items with one entry
 * per menu choice. The view reports taps through SelectedItem and the SelectionChanged command.
 * DoSelectionChanged highlights the chosen entry, then either navigates to the matching page or
 * runs the delete-account or logout confirmation; for the profile entry it also passes the current
 * customer. Both confirmations end by raising LogoutEvent and leave any sign-out work to its
 * subscribers. After each handled choice the selection is cleared so the same entry can be tapped
 * again.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services;
using JalsaLio.Services.Account;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Customer;
using Galdadex.Mvvm.Account;
using Galdadex.Mvvm.Account.PaymentCards;
using Galdadex.Mvvm.Entities;
using Galdadex.Mvvm.Payments;
using Galdadex.Mvvm.Reservations;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class AccountViewModel : BaseViewModel
    {
        public AccountViewModel()
        {
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            AccountService = DependencyService.Resolve<AccountService>();
            CustomerService = DependencyService.Resolve<CustomerService>();

            SelectionChanged = new Command(async () => await DoSelectionChanged());

            // The loyalty card entry is added only when the session has prepaid enabled; every
            // other entry is always present, and the order of the Add calls is the order of the
            // menu.
            if (Session.HavePrepaid)
            {
                Items.Add(new AccountItem
                {
                    Type = AccountItem.TypeEnum.LoyaltyCard,
                    Image = "loyalty_card.png",
                    Title = Session.GetLabel("ACCOUNT_LOYALTY_CARD")
                });
            }

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.CodeScan,
                Image = "scan.png",
                Title = Session.GetLabel("ACCOUNT_CODE_SCAN")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Profile,
                Image = "profile.png",
                Title = Session.GetLabel("ACCOUNT_PROFILE")
            });
            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.PaymentCards,
                Image = "payment_cards.png",
                Title = Session.GetLabel("ACCOUNT_PAYMENT_CARDS")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.PersonalPreferences,
                Image = "personal_preferences.png",
                Title = Session.GetLabel("CULINARY_PREFERENCES_TITLE")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Allergies,
                Image = "allergies.png",
                Title = Session.GetLabel("ALLERGENS_TITLE")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Payments,
                Image = "payments_table.png",
                Title = Session.GetLabel("ACCOUNT_PAYMENTS")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.PaymentsTakeAway,
                Image = "payments_takeaway.png",
                Title = Session.GetLabel("ACCOUNT_PAYMENTS_TAKEAWAY")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Bookings,
                Image = "bookings.png",
                Title = Session.GetLabel("ACCOUNT_BOOKINGS")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Convention,
                Image = "convention.png",
                Title = Session.GetLabel("CONVENTION_TITLE")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Wifi,
                Image = "wifi.png",
                Title = Session.GetLabel("ACCOUNT_WIFI")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Support,
                Image = "support.png",
                Title = Session.GetLabel("ACCOUNT_SUPPORT")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.AccountDelete,
                Image = "account_delete.png",
                Title = Session.GetLabel("ACCOUNT_DELETE")
            });

            Items.Add(new AccountItem
            {
                Type = AccountItem.TypeEnum.Logout,
                Image = "logout.png",
                Title = Session.GetLabel("ACCOUNT_LOGOUT")
            });
        }

        /// <summary>
        /// Nothing in this class adds or removes entries after construction; only each item's
        /// IsSelected flag changes later.
        /// </summary>
        public ObservableCollection<AccountItem> Items { get; } = new ObservableCollection<AccountItem>();

        private AccountItem _selectedItem;
        public AccountItem SelectedItem 
        {
            get => _selectedItem;
            set
            {
                // Assigning the item already selected raises no PropertyChanged, so bound views
                // are not notified a second time.
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand SelectionChanged { get; }

        private AuthenticationService AuthenticationService { get; }

        private AccountService AccountService { get; }

        private CustomerService CustomerService { get; }

        /// <summary>
        /// Stays set for the whole of DoSelectionChanged, so a second call made while a navigation
        /// or alert is being awaited returns at once instead of handling the choice twice.
        /// </summary>
        private bool _doingSelectionChanged;

        /// <summary>
        /// Raised when the user confirms logout, or after the account deletion call succeeds; this
        /// class does not sign out by itself.
        /// </summary>
        public event EventHandler<EventArgs> LogoutEvent;

        protected virtual async Task DoSelectionChanged()
        {
            if (_doingSelectionChanged){
                return;
            }
            _doingSelectionChanged = true;
            // Keeps exactly one entry highlighted: the selected one becomes true and all others
            // false, and a null selection clears every entry.
            foreach (AccountItem item in Items)
            {
                item.IsSelected = item == SelectedItem;
            }
            
            // A null selection, such as the one written at the end of this method, needs no
            // action, so the flag is reset and the method stops.
            if (SelectedItem == null)
            {
                _doingSelectionChanged = false;
                return;
            }

            switch (SelectedItem.Type)
            {
                case AccountItem.TypeEnum.LoyaltyCard:
                    await NavigationService.NavigateToAsync<Cards.CardCodeViewModel>();
                    break;
                case AccountItem.TypeEnum.CodeScan:
                    await NavigationService.NavigateToAsync<ScanViewModel>();
                    break;
                case AccountItem.TypeEnum.Profile:
                    // The profile page gets the customer that AccountService currently holds,
                    // wrapped in EditArgs, and does not load it itself.
                    EditArgs<JalsaLio.Services.Customer.Entities.Customer> profileData = new EditArgs<JalsaLio.Services.Customer.Entities.Customer>(AccountService.Customer);
                    await NavigationService.NavigateToAsync<ProfileViewModel>(profileData);
                    break;
                case AccountItem.TypeEnum.PaymentCards:
                    await NavigationService.NavigateToAsync<PaymentCardsViewModel>();
                    break;
                case AccountItem.TypeEnum.PersonalPreferences:
                    await NavigationService.NavigateToAsync<CulinaryPreferencesViewModel>();
                    break;
                case AccountItem.TypeEnum.Allergies:
                    await NavigationService.NavigateToAsync<AllergensViewModel>();
                    break;
                case AccountItem.TypeEnum.Payments:
                    await NavigationService.NavigateToAsync<PaymentsViewModel>();
                    break;
                case AccountItem.TypeEnum.PaymentsTakeAway:
                    await NavigationService.NavigateToAsync<PaymentsTakeAwayViewModel>();
                    break;
                case AccountItem.TypeEnum.Bookings:
                    await NavigationService.NavigateToAsync<ReservationsViewModel>();
                    break;
                case AccountItem.TypeEnum.Convention:
                    await NavigationService.NavigateToAsync<ConventionViewModel>();
                    break;
                case AccountItem.TypeEnum.Support:
                    await NavigationService.NavigateToAsync<SupportViewModel>();
                    break;
                case AccountItem.TypeEnum.Wifi:
                    await NavigationService.NavigateToAsync<WifiViewModel>();
                    break;
                case AccountItem.TypeEnum.AccountDelete:
                    await AccountDelete();
                    break;
                case AccountItem.TypeEnum.Logout:
                    await Logout();
                    break;
            }

            // Clearing the highlight and the selection lets the user pick the same entry again,
            // because the SelectedItem setter ignores an unchanged value. Any re-entry this
            // assignment triggers returns at the flag check, because the flag is reset only
            // afterwards.
            SelectedItem.IsSelected = false;
            SelectedItem = null;
            _doingSelectionChanged = false;
        }

        private async Task AccountDelete()
        {
            string message = Session.GetLabel("ACCOUNT_DELETE_MESSAGE");
            string btn_ok = Session.GetLabel("ACCOUNT_DELETE_MESSAGE_OK");
            string btn_cancel = Session.GetLabel("ACCOUNT_DELETE_MESSAGE_CANCEL");

            // The deletion runs inside the callback handed to the confirm alert, and the message
            // and button texts are looked up as session labels by key.
            await AlertService.Show(AlertType.Confirm, message, null, true, async () =>
            {
                // IsLoading is cleared on both the success and the failure path. LogoutEvent is
                // raised only after DeleteAccount completes without throwing, so a failed delete
                // raises no event and shows the error instead.
                IsLoading = true;
                try
                {
                    await CustomerService.DeleteAccount();
                    LogoutEvent?.Invoke(this, new EventArgs());
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                    await OnShowError (ex);
                }
            }, acceptTitle: btn_ok, declineTitle: btn_cancel);
        }

        private async Task Logout()
        {
            string message = Session.GetLabel("LOGOUT_CONFIRM_MESSAGE");

            // No service call is made here; confirming only raises LogoutEvent for subscribers to
            // act on.
            await AlertService.Show(AlertType.Confirm, message, null, true, () =>
            {
                LogoutEvent?.Invoke(this, new EventArgs());
            });
        }
    }
}
