/*
 * Drives the store search screen: it lets the user pick a position by typing a city or by locating
 * the device, and opens the detail page for a selected store. Both lookups write the result to
 * ManualLocation and, when a location is found, to Position as latitude and longitude. The search
 * command is enabled only while City is non-empty. Its state is re-checked whenever
 * OnBasePropertyChanged runs. Lookup failures are caught and passed to OnShowError.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Store.Entities;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Mvvm.Stores
{
    public class StoresViewModel : JalsaLio.Mvvm.Stores.StoresViewModel
    {
        #region Values
        private string _city;
        private Position _position;
        #endregion

        public StoresViewModel()
        {
            StoreSelected = new Command<Store>(async store => await DoStoreSelected(store));
            Search = new Command(async () => await DoSearch(), CanDoSearch);
            UseDevicePosition = new Command(async () => await DoUseDevicePosition());
        }

        #region Commands
        public ICommand StoreSelected { get; }
        public ICommand Search { get; }
        public ICommand UseDevicePosition { get; }
        #endregion

        #region Properties
        public string City
        {
            get => _city;
            set
            {
                // Uses ordinal comparison, so a change in letter case alone still counts as a new
                // city.
                if (string.Equals(_city, value)) 
                    return;
                
                _city = value;
                RaisePropertyChanged();
            }
        }

        public Position Position
        {
            get => _position;
            set
            {
                // Position is a value type compared by its coordinates, so assigning the same
                // latitude and longitude again raises no event.
                if (_position == value)
                    return;

                _position = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Protected Methods
        protected override void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnBasePropertyChanged(sender, e);

            ((Command) Search)?.ChangeCanExecute();
        }

        protected override async Task OnItemSelected(Store item)
        {
            // List selection and the StoreSelected command both end in the same navigation to the
            // store page.
            await DoStoreSelected(item);
        }
        #endregion

        #region Private Methods
        private async Task DoStoreSelected(Store store)
        {
            await NavigationService.NavigateToAsync<StoreViewModel>(new ShowArgs<Store>(store));
        }

        private async Task DoSearch()
        {
            try
            {
                ManualLocation = await GeolocationService.GetLocation(City);
                // A null result leaves Position at its previous value, so a city that cannot be
                // found does not move the map.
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
                    // Locality can be null, which clears City and in turn disables the search
                    // command.
                    City = placemark?.Locality;
                    // Position is set only after City, so the city field is updated before the new
                    // position is raised.
                    Position = new Position(ManualLocation.Latitude, ManualLocation.Longitude);
                }
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }
        #endregion
    }
}
