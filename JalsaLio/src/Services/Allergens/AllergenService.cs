/*
 * CRUD service for allergen entities on the core service endpoint, with FilterBrand set to true.
 * SaveForCustomer posts a list of allergen ids to the customer-allergen route with no query value.
 */
using JalsaLio.Common;
using JalsaLio.Services.Allergens.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JalsaLio.Services.Allergens
{
    public class AllergenService : CrudService<Allergen>
    {
        protected override string Endpoint => Endpoints.CoreService;

        protected override string Entity => "allergen";

        protected override bool FilterBrand => true;

        public async Task SaveForCustomer(List<Guid> items)
        {
            await Post("customerAllergen/forCustomer", null, items);
        }
    }
}
