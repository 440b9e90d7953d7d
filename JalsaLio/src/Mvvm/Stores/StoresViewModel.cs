/*
 * Backs a list of stores built on the base list view model. It resolves the store and geolocation
 * services and keeps an optional manual location that raises change notifications. GetItems asks
 * for stores with child data included and no pagination. It then reorders each store's info and
 * opening-time lists by their Order field before handing the response back to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Geolocation;
using JalsaLio.Services.Store;
using JalsaLio.Services.Store.Entities;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;

namespace JalsaLio.Mvvm.Stores
{
    public abstract class StoresViewModel : BaseListViewModel<Store>
    {
        private Location _manualLocation;

        public StoresViewModel()
        {
            StoreService = Xamarin.Forms.DependencyService.Resolve<StoreService>();
            GeolocationService = Xamarin.Forms.DependencyService.Resolve<GeolocationService>();
        }

        protected StoreService StoreService { get; }

        protected GeolocationService GeolocationService { get; }

        protected Location ManualLocation
        {
            get => _manualLocation;
            set
            { 
                // Assigning the same or an equal location returns early, so no PropertyChanged is
                // raised.
                if (Equals(_manualLocation, value))
                    return;
                _manualLocation = value;
                RaisePropertyChanged();
            }
        }

        protected override bool WithPagination => false;

        protected override async Task<PaginationResponse<List<Store>>> GetItems(RequestOptions requestOptions)
        {
            // This is called on the options object the base class passed in, and its return value
            // is ignored.
            requestOptions.IncludeChild(true);
            
            var result = await StoreService.GetAll(requestOptions);
            // With a null Data, the response is returned unchanged.
            if (result.Data != null)
            {
                foreach (var store in result.Data)
                {
                    // Each list is replaced with a new sorted list, and a null list stays null.
                    // OrderBy is stable, so entries with equal Order keep the order the service
                    // returned them in. For example, Order values 2, 1, 3 become 1, 2, 3.
                    store.StoreInfos = store.StoreInfos?.OrderBy(s => s.Order).ToList();
                    store.StoreOpeningTimes = store.StoreOpeningTimes?.OrderBy(s => s.Order).ToList();
                }
            }
            
            // This is the same response object the service returned, now holding the sorted lists.
            return result;
        }
    }
}
