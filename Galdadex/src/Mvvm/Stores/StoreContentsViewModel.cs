/*
 * Lists the contents shown for one store. The store arrives through PrepareAsync as
 * ShowArgs<Store>, and GetItems, called by the ContentsViewModel base, returns news and events,
 * plus promotions when the user is logged in, as one unpaged list sorted by ContentDate. Selecting
 * a content opens the Galdadex ContentViewModel with the whole list as well as the selection.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Mvvm.Contents;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Content.Entities;
using JalsaLio.Services.Store.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdadex.Mvvm.Contents;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Stores
{
    public class StoreContentsViewModel : JalsaLio.Mvvm.Contents.ContentsViewModel
    {
        #region Services
        private AuthenticationService _authenticationService;
        /// <summary>
        /// Resolved once in the constructor; GetItems reads IsLoggedIn on every load to decide
        /// whether promotions are added.
        /// </summary>
        private AuthenticationService AuthenticationService
        {
            get => _authenticationService;
            set
            {
                if (Equals(_authenticationService, value))
                {
                    return;
                }
                _authenticationService = value;
                RaisePropertyChanged(nameof(AuthenticationService));
            }
        }
        #endregion

        #region Properties
        private Store _store;
        /// <summary>
        /// Set from the navigation data; GetItems reads its StoreId through ?., so a null store
        /// gives a null StoreId value instead of an exception.
        /// </summary>
        public Store Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                {
                    return;
                }
                _store = value;
                RaisePropertyChanged(nameof(Store));
            }
        }

        /// <summary>
        /// Returning false makes the base class load without pagination, which matches GetItems
        /// returning the merged list in a single response.
        /// </summary>
        protected override bool WithPagination
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Constructor
        public StoreContentsViewModel()
        {
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
        }
        #endregion

        #region Protected methods
        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            if (navigationData is ShowArgs<Store> store)
            {
                Store = store.Item;
            }
        }

        protected override async Task OnItemSelected(Content item)
        {
            // Passes the full Items list and SelectedItem, so the detail page can move through the
            // same list.
            await NavigationService.NavigateToAsync<Galdadex.Mvvm.Contents.ContentViewModel>(new ShowArgs<Content>(Items, SelectedItem));
        }

        protected override async Task<PaginationResponse<List<Content>>> GetItems(RequestOptions requestOptions)
        {
            // Builds a window around today: ValidFromDate must be on or before today or empty, and
            // ValidToDate on or after today or empty. The next line adds a StoreId filter that
            // also accepts contents with no store, and IncludeChild(true).
            var newRequestOptions = requestOptions.FilterMaxEq("ValidFromDate", System.DateTime.Today).OrEmpty("ValidFromDate", true).FilterMinEq("ValidToDate", System.DateTime.Today).OrEmpty("ValidToDate", true);
            newRequestOptions.FilterEqual("StoreId", Store?.StoreId.ToString()).OrEmpty("StoreId", true).IncludeChild(true);
            var response = await ContentService.GetNewsAndEvents(requestOptions);
            // Promotions are fetched only for logged-in users. They are appended and the combined
            // list is re-sorted ascending by ContentDate, e.g. news on day 3, a promotion on day 1
            // and an event on day 5 come back as promotion, news, event.
            if (AuthenticationService.IsLoggedIn)
            {
                var promotions = await ContentService.GetPromotions(requestOptions);
                response.Data.AddRange(promotions.Data);
                response.Data = response.Data.OrderBy(c => c.ContentDate).ToList();
            }
            return response;
        }
        #endregion
    }
}
