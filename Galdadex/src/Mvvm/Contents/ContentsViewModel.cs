/*
 * Builds the content list from news and events, adds promotions only for a logged-in user, and
 * sorts the merged list by ContentDate. Pagination is off, so each request has to return
 * everything. Selecting an item opens its detail page with the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Content.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Contents
{
    public class ContentsViewModel: JalsaLio.Mvvm.Contents.ContentsViewModel
    {
        private readonly AuthenticationService _authenticationService;

        protected override bool WithPagination => false;

        public ContentsViewModel()
        {
            _authenticationService = DependencyService.Resolve<AuthenticationService>();
        }

        protected override async Task OnItemSelected(Content item)
        {
            // The detail page gets the full Items list together with SelectedItem.
            await NavigationService.NavigateToAsync<ContentViewModel>(new ShowArgs<Content>(Items, SelectedItem));
        }

        protected override async Task<PaginationResponse<List<Content>>> GetItems(RequestOptions requestOptions)
        {
            // Keeps only content valid today: ValidFromDate on or before today or empty, and
            // ValidToDate on or after today or empty. For example, an item valid from yesterday
            // with no end date is included. The same options object is reused for the promotions
            // request.
            requestOptions.FilterMaxEq("ValidFromDate", DateTime.Today).OrEmpty("ValidFromDate").FilterMinEq("ValidToDate", DateTime.Today).OrEmpty("ValidToDate")
                .IncludeChild();
            var contents = await ContentService.GetNewsAndEvents(requestOptions);

            if (_authenticationService.IsLoggedIn)
            {
                var promos = await ContentService.GetPromotions(requestOptions);
                contents.Data.AddRange(promos.Data);
            }

            // The sort is ascending, so promotions are mixed in by date instead of staying at the
            // end.
            contents.Data = contents.Data.OrderBy(c => c.ContentDate).ToList();

            return contents;
        }
    }
}
