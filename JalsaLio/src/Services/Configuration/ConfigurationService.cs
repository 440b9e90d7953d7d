/*
 * Reads configuration entries through the base CRUD service, which is given the configuration
 * endpoint, the entity name and FilterBrand set to false. GetByApplicationId adds a lookup by
 * application id that returns a plain list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common;

namespace JalsaLio.Services.Configuration
{
    public class ConfigurationService : CrudService<Entities.Configuration>
    {
        protected override string Endpoint => Endpoints.ConfigService;

        protected override bool FilterBrand => false;

        protected override string Entity => "configuration";

        public async Task<List<Entities.Configuration>> GetByApplicationId(int id)
        {
            return await Get<List<Entities.Configuration>>("configuration/byapplicationid", id);
        }
    }
}
