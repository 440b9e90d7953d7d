/*
 * Binds the generic CRUD base to the core service for groups, with brand filtering on. It adds a
 * customer-facing list of the groups for one store.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Group.Entities;

namespace JalsaLio.Services.Group
{
    public class GroupService : CrudService<Entities.Group>
    {
        protected override string Endpoint => Endpoints.CoreService;
        protected override bool FilterBrand => true;
        protected override string Entity => "group";

        public async Task<PaginationResponse<System.Collections.Generic.List<Entities.Group>>> GetAllForCustomer(RequestOptions options, Guid storeId)
        {
            // The store id goes into the query string; paging and filter options are passed
            // through as the caller gave them.
            return await GetList<Entities.Group>($"{Entity}/forCustomer?storeId={storeId}", options);
        }
    }
}
