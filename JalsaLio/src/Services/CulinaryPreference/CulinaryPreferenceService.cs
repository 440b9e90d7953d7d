/*
 * Reads culinary preferences through the base CRUD service on the core endpoint, with FilterBrand
 * set to true. SaveForCustomer posts a list of preference ids to the customer-preference route,
 * passes null as the second argument and returns no data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.CulinaryPreference.Entities; 

namespace JalsaLio.Services.CulinaryPreference
{
    public class CulinaryPreferenceService : CrudService<CulinaryPreference.Entities.CulinaryPreference>
    {
        protected override string Endpoint => Endpoints.CoreService;

        protected override string Entity => "culinaryPreference";

        protected override bool FilterBrand => true;

        public async Task SaveForCustomer(List<Guid> items)
        {
            await Post("customerCulinaryPreference/forCustomer", null, items);
        }
    }
}
