/*
 * Backs the store detail page: it exposes commands to call the store, book, get directions, and
 * open the contents, services, menu and local map pages. Every navigation command uses the same
 * ActionInProgress guard, so only one action runs at a time. Availability depends on login state,
 * the session and the loaded Item. PrepareAsync therefore re-evaluates those commands and the
 * matching Have* flags once base preparation has finished, and a PropertyChanged handler refreshes
 * the services command and slider flag when Services or Item change.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Mvvm.Reservations.Entities;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Content.Entities;
using JalsaLio.Services.Store.Entities;
using Galdadex.Mvvm.Contents;
using Galdadex.Mvvm.Entities;
using Galdadex.Mvvm.Reservations;
using Galdadex.NativeServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Stores
{
    public class StoreViewModel : JalsaLio.Mvvm.Stores.StoreViewModel
    {
        #region Constructors
        public StoreViewModel()
        {
            // Resolved once here; CanOpenReservationPage reads IsLoggedIn from it each time the
            // reservation command is evaluated.
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            Call = new Command(async () => await DoCall());
            OpenReservation = new Command(async () => await OpenReservationPage(), CanOpenReservationPage);
            Navigate = new Command(async () => await DoNavigate());
            OpenContents = new Command(async () => await DoOpenContents());
            OpenServices = new Command(async () => await DoOpenServices(), CanDoOpenServices);
            OpenMenu = new Command(async () => await DoOpenMenu(), CanDoOpenMenu);
            OpenLocalMap = new Command(async () => await DoOpenLocalMap(), CanDoOpenLocalMap);
            PropertyChanged += OnBasePropertyChanged;
        }
        
        public override async Task PrepareAsync(object navigationData)
        {
            // The item-dependent commands and flags are refreshed only after base preparation
            // completes, so bindings see the prepared state.
            await base.PrepareAsync(navigationData);
            
            ((Command) OpenReservation)?.ChangeCanExecute();
            ((Command) OpenLocalMap)?.ChangeCanExecute();
            ((Command) OpenMenu)?.ChangeCanExecute();
            
            RaisePropertyChanged(nameof(HaveMenu));
            RaisePropertyChanged(nameof(HaveLocalMap));
            RaisePropertyChanged(nameof(HaveBookDisabled));
        }
        #endregion
        
        #region Values
        private AuthenticationService _authenticationService;
        private bool _actionInProgress;
        #endregion

        #region Properties
        private AuthenticationService AuthenticationService
        {
            get => _authenticationService;
            set
            {
                if (Equals(_authenticationService, value))
                    return;
                
                _authenticationService = value;
                // HaveBookDisabled is derived from this service, so it is raised together with the
                // property itself.
                RaisePropertyChanged(nameof(HaveBookDisabled));
                RaisePropertyChanged();
            }
        }

        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value)
                    return;

                _actionInProgress = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand Call { get; }
        public ICommand OpenReservation { get; }

        public ICommand Navigate { get; }
        public ICommand OpenContents { get; }
        public ICommand OpenServices { get; }
        public ICommand OpenMenu { get; }
        public ICommand OpenLocalMap { get; }
        #endregion
        
        #region Public Properties
        public bool HaveMenu => Item?.MenuFileId != null && Item?.MenuFileId != Guid.Empty;
        public bool HaveLocalMap => Item?.MapFileId != null && Item?.MapFileId != Guid.Empty;
        /// <summary>
        /// The inverse of the reservation command's condition, so the disabled booking look always
        /// matches the command state.
        /// </summary>
        public bool HaveBookDisabled => !CanOpenReservationPage();
        /// <summary>
        /// The slider is only enabled when there is more than one document; zero or one document
        /// leaves it off.
        /// </summary>
        public bool IsSliderEnabled => Item?.StoreDocuments != null && Item.StoreDocuments?.Count > 1;
        #endregion
        
        #region Private Methods
        private void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The services command is enabled only when Services is non-null, so it must be
            // re-checked whenever Services is assigned.
            if (e.PropertyName == nameof(Services))
            {
                ((Command) OpenServices)?.ChangeCanExecute();
            }
            
            if (e.PropertyName == nameof(Item))
            {
                RaisePropertyChanged(nameof(IsSliderEnabled));
            }
        }
        
        private async Task DoCall()
        {
            if (ActionInProgress)
                return;
            
            ActionInProgress = true;
            // Errors from opening the dialer are passed to OnShowError instead of propagating; the
            // flag is then cleared either way.
            try
            {
                PhoneDialer.Open(Item.Phone);
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }

            ActionInProgress = false;
        }
        
        private async Task OpenReservationPage()
        {
            if (ActionInProgress)
                return;
            
            ActionInProgress = true;
            await NavigationService.NavigateToAsync<AddReservationViewModel>(new CreateReservationArgs(Item));
            ActionInProgress = false;
        }
        
        private async Task DoNavigate()
        {
            if (ActionInProgress)
                return;
            
            ActionInProgress = true;
            await NavigationService.NavigateToAsync<StoreMapViewModel>(new ShowArgs<Store>(Item));
            ActionInProgress = false;
        }
        
        private async Task DoOpenContents()
        {
            if (ActionInProgress)
                return;
        
            ActionInProgress = true;
            await NavigationService.NavigateToAsync<StoreContentsViewModel>(new ShowArgs<Store>(Item));
            ActionInProgress = false;
        }

        private async Task DoOpenServices()
        {
            if (ActionInProgress)
                return;
            
            ActionInProgress = true;
            await NavigationService.NavigateToAsync<ContentViewModel>(new ShowArgs<Content>(Services));
            ActionInProgress = false;
        }

        private bool CanDoOpenServices()
        {
            return Services != null;
        }
        
        private bool CanOpenReservationPage()
        {
            // All four conditions must hold: logged in, reservations enabled for the session, an
            // Item loaded, and reservations enabled for that store.
            return AuthenticationService.IsLoggedIn  && Session.HaveReservations && Item != null && Item.EnableReservations;
        }

        private async Task DoOpenMenu()
        {
            // Checks for null before reading .Value below, since the command can still be executed
            // directly without passing its can-execute check.
            if (ActionInProgress || Item?.MenuFileId == null)
                return;

            ActionInProgress = true;
            await NavigationService.NavigateToAsync<DocumentViewModel>(new DocumentArgs(Item.MenuFileId.Value, Item.Name));
            ActionInProgress = false;
        }
        
        private bool CanDoOpenMenu()
        {
            // A Guid.Empty id counts as no menu, matching HaveMenu so the button and its
            // visibility agree.
            return Item?.MenuFileId != null && Item?.MenuFileId != Guid.Empty;
        }
        
        private async Task DoOpenLocalMap()
        {
            if (ActionInProgress || Item?.MapFileId == null)
                return;
            
            ActionInProgress = true;
            await NavigationService.NavigateToAsync<DocumentViewModel>(new DocumentArgs(Item.MapFileId.Value, Item.Name));
            ActionInProgress = false;
        }

        private bool CanDoOpenLocalMap()
        {
            // Same rule as HaveLocalMap: both a null and an empty id disable the map button.
            return Item?.MapFileId != null && Item?.MapFileId != Guid.Empty;
        }
        #endregion
    }
}
