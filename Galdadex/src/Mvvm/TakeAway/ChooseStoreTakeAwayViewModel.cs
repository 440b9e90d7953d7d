/*
 * Lets the user pick a store to start a take-away order. Stores passed as a List<Store> in the
 * navigation data are appended to Items, and RefreshOnLoad returns false to the StoresViewModel
 * base. The map position comes either from a typed City, geocoded by GeolocationService, or from
 * the device location, which is also reverse-geocoded to fill City. Choosing a store starts a new
 * TakeAwaySession holding only that store and navigates to ChooseTimeTakeAwayViewModel.
 */
using JalsaLio.Mvvm.Stores;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Store.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdadex.Mvvm.Stores;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Mvvm.TakeAway
{
    public class ChooseStoreTakeAwayViewModel : JalsaLio.Mvvm.Stores.StoresViewModel
    {
        public ChooseStoreTakeAwayViewModel()
        {
            // StoreSelected receives the store as its command parameter and starts the order with
            // it.
            StoreSelected = new Command<Store>(OnStoreSelected);
            // Search can execute only while City is non-empty; OnBasePropertyChanged makes it
            // re-check after each property change.
            Search = new Command(OnSearch, CanDoSearch);
            UseDevicePosition = new Command(OnUseDevicePosition);
        }

        #region Protected properties

        protected override bool RefreshOnLoad
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Commands

        public ICommand StoreSelected { get; }
        #endregion
        #region Public properties
        private string _city;
        public string City
        {
            get => _city;
            set
            {
                // Uses an ordinal comparison, so a change of case alone, such as abc to Abc, still
                // counts as a new value and raises the notification.
                if (string.Equals(_city, value, StringComparison.Ordinal))
                {
                    return;
                }
                _city = value;
                RaisePropertyChanged(nameof(City));
            }
        }

        private Position _position;
        public Position Position
        {
            get => _position;
            set
            {
                // Position compares by value with ==, so setting the same coordinates again raises
                // no notification.
                if (_position == value)
                {
                    return;
                }
                _position = value;
                RaisePropertyChanged(nameof(Position));
            }
        }

        public ICommand Search { get; }

        public ICommand UseDevicePosition { get; }
        #endregion

        #region Public methods

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Stores are added to whatever Items already holds; any other kind of navigation data
            // leaves Items untouched.
            if (navigationData is List<Store> stores)
            {
                foreach (var store in stores)
                {
                    Items.Add(store);
                }
            }
        }
        #endregion

        #region Protected methods

        protected override void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-evaluates Search.CanExecute on every base property change, so the command follows
            // City; the as-cast skips this if Search is not a Command.
            base.OnBasePropertyChanged(sender, e);

            (Search as Command)?.ChangeCanExecute();
        }

        protected override async Task OnItemSelected(Store item)
        {
        }
        #endregion

        #region Commands

        private async void OnStoreSelected(Store store)
        {
            await DoStoreSelected(store);
        }

        private async Task DoStoreSelected(Store store)
        {
             TakeAwaySession takeAwaySession = new TakeAwaySession
            {
                Store = store
            };
            await NavigationService.NavigateToAsync<ChooseTimeTakeAwayViewModel>(takeAwaySession);
        }

        private async void OnSearch()
        {
            await DoSearch();
        }

        private async Task DoSearch()
        {
            try
            {
                // ManualLocation is stored even when null, but Position moves only when a location
                // was found. Any exception is shown as an error.
                ManualLocation = await GeolocationService.GetLocation(City);
                if (ManualLocation != null)
                {
                    Position = new Position(ManualLocation.Latitude, ManualLocation.Longitude);
                }
            }
            catch (Exception ex)
            {
                await OnShowError(ex);
            }
        }

        private bool CanDoSearch()
        {
            return !string.IsNullOrEmpty(City);
        }

        private async void OnUseDevicePosition()
        {
            await DoUseDevicePosition();
        }

        private async Task DoUseDevicePosition()
        {
            try
            {
                ManualLocation = await GeolocationService.Geolocate();
                if (ManualLocation != null)
                {
                    // The placemark's Locality fills City, and is null when no placemark comes
                    // back. Setting City also refreshes the Search command's state through the
                    // property change.
                    Placemark placemark = await GeolocationService.GetPlacemark(ManualLocation);
                    City = placemark?.Locality;
                    Position = new Position(ManualLocation.Latitude, ManualLocation.Longitude);
                }
            }
            catch (Exception ex)
            {
                await OnShowError(ex);
            }
        }
        #endregion
    }
}
