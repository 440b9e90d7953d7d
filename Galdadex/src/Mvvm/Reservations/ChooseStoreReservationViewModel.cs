/*
 * Lets the user pick a store for a reservation, finding stores either by a typed city or by the
 * device location, then opens the add-reservation page for the chosen store. Both search paths
 * resolve a location through GeolocationService, keep it in ManualLocation and expose it as a map
 * Position. The device path also fills City from the placemark's locality. Search is enabled only
 * while City is non-empty, and it is re-checked whenever the base property-change hook fires.
 * Errors during a lookup are caught and passed to OnShowError.
 */
using JalsaLio.Mvvm.Reservations.Entities;
using JalsaLio.Mvvm.Stores;
using JalsaLio.Services.Store.Entities;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Mvvm.Reservations
{
    public class ChooseStoreReservationViewModel : StoresViewModel
    {
        private string _city;
        private Position _position;

        public ChooseStoreReservationViewModel()
        {
            StoreSelected = new Command<Store>(ExecuteStoreSelected);
            Search = new Command(ExecuteSearch, CanDoSearch);
            UseDevicePosition = new Command(ExecuteUseDevicePosition);
        }

        public ICommand StoreSelected { get; }

        public string City
        {
            get => _city;
            set
            {
                // The comparison is ordinal, so a change in letter case alone still counts as a
                // new value and raises a notification.
                if (string.Equals(_city, value, StringComparison.Ordinal))
                {
                    return;
                }

                _city = value;
                RaisePropertyChanged(nameof(City));

            }
        }

        public Position Position
        {
            get => _position;
            set
            {

                // Skips the notification when the new coordinate equals the current one.
                if (Equals(_position, value))
                {
                    return;
                }

                _position = value;
                RaisePropertyChanged(nameof(Position));
            }
        }

        public ICommand Search { get; }

        public ICommand UseDevicePosition { get; }

        protected override void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnBasePropertyChanged(sender, e);

            (Search as Command)?.ChangeCanExecute();
        }

        /// <summary>
        /// List selection and the StoreSelected command both end in DoStoreSelected, so either
        /// route opens the same page.
        /// </summary>
        protected override async Task OnItemSelected(Store item)
        {
            await DoStoreSelected(item);
        }

        private async Task DoStoreSelected(Store store)
        {
            await NavigationService.NavigateToAsync<AddReservationViewModel>(new CreateReservationArgs(store));
        }

        private async Task DoSearch()
        {
            try
            {
                // A null result still overwrites ManualLocation but leaves Position unchanged.
                ManualLocation = await GeolocationService.GetLocation(City);
                if (ManualLocation != null)
                {
                    Position = new Position(ManualLocation.Latitude, ManualLocation.Longitude);
                }
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        private bool CanDoSearch()
        {
            // Returns false for a null or empty City.
            return !string.IsNullOrEmpty(City);
        }

        private async Task DoUseDevicePosition()
        {
            try
            {
                ManualLocation = await GeolocationService.Geolocate();
                if (ManualLocation != null)
                {
                    var placemark = await GeolocationService.GetPlacemark(ManualLocation);
                    // If the placemark is null, City becomes null, and CanDoSearch then reports
                    // false.
                    City = placemark?.Locality;
                    Position = new Position(ManualLocation.Latitude, ManualLocation.Longitude);
                }
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Command takes a synchronous action, so these async void handlers bridge to the awaitable
        /// task methods.
        /// </summary>
        private async void ExecuteStoreSelected(Store store)
        {
            await DoStoreSelected(store);
        }

        private async void ExecuteSearch()
        {
            await DoSearch();
        }

        private async void ExecuteUseDevicePosition()
        {
            await DoUseDevicePosition();
        }
    }
}
