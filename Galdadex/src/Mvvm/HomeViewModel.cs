/*
 * Backs the home screen. It mirrors the customer and loyalty transaction held by AccountService,
 * loads the home news and events into Contents for a rotator, and exposes commands that open the
 * card, payments, reservations, take-away, scan and content pages. The customer data comes from
 * AccountService at construction and later through its CustomerChanged event, and an app resume
 * calls AccountService.Update once the model is initialized. Every command checks the shared
 * ActionInProgress flag, so only one page opening runs at a time. The take-away command checks the
 * stores first and opens its page only if some store can serve now.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services;
using JalsaLio.Services.Account;
using JalsaLio.Services.Account.Events;
using JalsaLio.Services.Content;
using JalsaLio.Services.Content.Entities;
using JalsaLio.Services.Customer.Entities;
using JalsaLio.Services.Loyalty.Entities;
using JalsaLio.Services.Store;
using Galdadex.Mvvm.Cards;
using Galdadex.Mvvm.Contents;
using Galdadex.Mvvm.Payments;
using Galdadex.Mvvm.Reservations;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class HomeViewModel : BaseViewModel
    {
        private ContentService ContentService { get; }
        private AccountService AccountService { get; }
        private AppLifeCycleService AppLifeCycleService { get; }
        private StoreService StoreService { get; }

        private Customer _customer;
        public Customer Customer
        {
            get => _customer;
            private set
            {
                if (Equals(_customer, value))
                {
                    return;
                }
                _customer = value;
                RaisePropertyChanged(nameof(Customer));
            }
        }
        
        private LoyaltyTransaction _loyaltyTransaction;
        public LoyaltyTransaction LoyaltyTransaction
        {
            get => _loyaltyTransaction;
            private set
            {
                if (Equals(_loyaltyTransaction, value))
                {
                    return;
                }
                _loyaltyTransaction = value;
                RaisePropertyChanged(nameof(LoyaltyTransaction));
            }
        }
        
        private int _rotatorSelectedIndex;
        public int RotatorSelectedIndex
        {
            get => _rotatorSelectedIndex;
            set
            {
                if (_rotatorSelectedIndex == value)
                {
                    return;
                }

                _rotatorSelectedIndex = value;
                RaisePropertyChanged(nameof(RotatorSelectedIndex));
            }
        }

        public HomeViewModel()
        {
            // Payments, reservations and take-away get CanExecute checks. The first two read only
            // session flags, while take-away also depends on Customer, which is why the
            // customer-changed handler re-evaluates only that command.
            OpenCard = new Command(OpenCardPage);
            OpenPayments = new Command(OpenPaymentCardsPage, CanOpenPayments);
            OpenReservations = new Command(OpenReservationsPage, CanOpenReservationsPage);
            OpenTakeAway = new Command(OpenTakeAwayPage, CanOpenTakeAwayPage);
            OpenScan = new Command(OpenScanPage);
            OpenSlide = new Command(async () => await DoOpenContents());

            ContentService = DependencyService.Resolve<ContentService>();
            AccountService = DependencyService.Resolve<AccountService>();
            AppLifeCycleService = DependencyService.Resolve<AppLifeCycleService>();
            StoreService = DependencyService.Resolve<StoreService>();

            // The starting values come from AccountService; later changes arrive through
            // OnAccountServiceCustomerChanged.
            AccountService.CustomerChanged += OnAccountServiceCustomerChanged;
            Customer = AccountService.Customer;
            LoyaltyTransaction = AccountService.LoyaltyTransaction;

            // A resume refreshes only once IsInitialized is true, so a resume before the first
            // load makes no AccountService.Update call.
            AppLifeCycleService.OnResume += async (sender, e) =>
            {
                if (IsInitialized)
                {
                    await RefreshAsync();
                }
            };
        }

        /// <summary>
        /// Copies the new customer and loyalty transaction, then asks the take-away command to
        /// re-check CanOpenTakeAwayPage, whose result depends on Customer.
        /// </summary>
        private void OnAccountServiceCustomerChanged(object sender, CustomerChangedEventArgs e)
        {
            Customer = e.Customer;
            LoyaltyTransaction = e.LoyaltyTransaction;
            ((Command) OpenTakeAway).ChangeCanExecute();
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            await LoadContents();
        }

        public override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            // A refresh does not reload Contents; it only calls AccountService.Update.
            await AccountService.Update();
        }

        private async Task LoadContents()
        {
            try
            {
                // Requests items with their children included. The filters compare ValidFromDate
                // and ValidToDate with today, each paired with an OrEmpty option on the same
                // field, and require ShowInHome to equal the string True.
                var options = new RequestOptions().IncludeChild(true).FilterMaxEq("ValidFromDate", DateTime.Today)
                    .OrEmpty("ValidFromDate", true).FilterMinEq("ValidToDate", DateTime.Today)
                    .OrEmpty("ValidToDate", true).FilterEqual("ShowInHome", "True");
                // Replacing the whole collection through the setter also notifies IsSliderEnabled.
                // On error Contents keeps its previous value and the error is shown.
                Contents = new ObservableCollection<Content>((await ContentService.GetNewsAndEvents(options)).Data);
#pragma warning disable 4014
                RaisePropertyChanged("IsSliderEnabled");
#pragma warning restore 4014
            }
            catch (Exception exception)
            {
                await OnShowError (exception);
            }
        }

        private bool _actionInProgress;
        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value)
                {
                    return;
                }

                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }

        public ICommand OpenCard { get; }

        public ICommand OpenPayments { get; }

        public ICommand OpenReservations { get; }

        public ICommand OpenTakeAway { get; }

        public ICommand OpenScan { get; }

        public ICommand OpenSlide { get; }

        /// <summary>
        /// True only with two or more items. A null collection, an empty one or a single item
        /// disables sliding: a Count of 1 gives false and a Count of 3 gives true.
        /// </summary>
        public bool IsSliderEnabled => Contents != null && Contents.Count > 1;

        private ObservableCollection<Content> _contents;
        public ObservableCollection<Content> Contents
        {
            get => _contents;
            private set
            {
                // An equal collection is ignored. Otherwise IsSliderEnabled is announced along
                // with Contents, because its value is derived from Contents.
                if (Equals(Contents, value))
                {
                    return;
                }

                _contents = value;
                RaisePropertyChanged(nameof(IsSliderEnabled));
                RaisePropertyChanged(nameof(Contents));
            }
        }

        private async void OpenCardPage()
        {
            // The flag makes a second tap return while the first navigation is being awaited; it
            // is cleared once the navigation returns.
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<CardCodeViewModel>();
            ActionInProgress = false;
        }

        private async void OpenPaymentCardsPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<SearchTransactionViewModel>();
            ActionInProgress = false;
        }

        private async void OpenReservationsPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<ChooseStoreReservationViewModel>();
            ActionInProgress = false;
        }

        private async void OpenTakeAwayPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            IsLoading = true;
            // Walks every store that StoreService returns, but queries only those with
            // HaveTakeAway; canOpen becomes true if any HasServices reply for the current time is
            // non-null and true. For example, with three stores where only the second has
            // take-away and replies true, one HasServices call is made and the page opens.
            try
            {
                bool canOpen = false;
                var results = await StoreService.GetAll(new RequestOptions());
                if (results.Data != null)
                {
                    foreach (var store in results.Data)
                    {
                        if (!store.HaveTakeAway)
                        {
                            continue;
                        }

                        var haveServicesResponse = await StoreService.HasServices(store.StoreId, DateTime.Now);
                        if (haveServicesResponse != null && haveServicesResponse.Value)
                        {
                            canOpen = true;
                        }
                    }
                }

                if (canOpen)
                {
                    IsLoading = false;
                    // The full store list is passed to the store chooser, not only the stores that
                    // qualified.
                    await NavigationService.NavigateToAsync<ChooseStoreTakeAwayViewModel>(results.Data);
                    ActionInProgress = false;
                }
                else
                {
                    // Both flags are cleared before the warning is awaited, so they are not held
                    // for as long as the alert is open.
                    IsLoading = false;
                    ActionInProgress = false;
                    string title = Session.GetLabel("TAKEAWAY_UNAVAILABLE_ALERT_TITLE");
                    string message = Session.GetLabel("TAKEAWAY_UNAVAILABLE_ALERT_MESSAGE");
                    await AlertService.Show(AlertType.Warning, message, title);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the store queries or in the navigation clears both flags before
                // the error is shown.
                IsLoading = false;
                ActionInProgress = false;
                await OnShowError (ex);
            }
        }

        private async void OpenScanPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<ScanViewModel>();
            ActionInProgress = false;
        }

        private async Task DoOpenContents()
        {
            if (ActionInProgress)
            {
                return;
            }

            // Opens the content at the rotator's index only when that index lies inside Contents.
            // With Contents null the lifted comparison is false and nothing happens; with 3 items,
            // indexes 0 to 2 open and 3 is ignored.
            if (RotatorSelectedIndex >= 0 && RotatorSelectedIndex <= Contents?.Count - 1)
            {
                var content = Contents?[RotatorSelectedIndex];
                ActionInProgress = true;
                await NavigationService.NavigateToAsync<ContentViewModel>(new ShowArgs<Content>(content));
                ActionInProgress = false;
            }
        }

        private bool CanOpenPayments()
        {
            return Session.HaveTablePayment;
        }

        private bool CanOpenReservationsPage()
        {
            return Session.HaveReservations;
        }

        private bool CanOpenTakeAwayPage()
        {
            // Take-away needs the session feature and a non-null customer whose HaveWond is true;
            // a null Customer yields false.
            return Session.HaveTakeAway && Customer is {HaveWond: true};
        }
    }
}
