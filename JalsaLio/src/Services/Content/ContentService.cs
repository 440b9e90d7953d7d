/*
 * Fetches news, events and promotions as paginated lists through the base CRUD service on the core
 * endpoint, with FilterBrand set to true. GetNewsAndEvents passes the caller's options through
 * unchanged. GetPromotions first adds an equality filter on BrandId, taken from the service's
 * Options, and then requests the promotions route.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Content.Entities;

namespace JalsaLio.Services.Content
{
    public class ContentService : CrudService<Entities.Content>
    {
        protected override string Endpoint => Endpoints.CoreService;

        protected override string Entity => "content";

        protected override bool FilterBrand => true;

        public async Task<PaginationResponse<List<Entities.Content>>> GetNewsAndEvents(RequestOptions options)
        {
            return await GetList<Entities.Content>("content/newsAndEvents", options);
        }

        public async Task<PaginationResponse<List<Entities.Content>>> GetPromotions(RequestOptions options)
	    {
		    // The brand id goes into the filter as text, so it is turned into a string first; the
		    // filter is added to the options object the caller passed in.
		    options.FilterEqual(nameof(Entities.Content.BrandId),Options.BrandId
			    .ToString());
		    return await GetList<Entities.Content>("content/promotions", options);
        }
    }
}
