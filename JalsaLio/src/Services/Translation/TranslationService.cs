/*
 * CRUD client for translations on the config service, without brand filtering. It adds a lookup of
 * every translation for an application id.
 */
using System.Net.Http;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Services.Translation.Entities;

namespace JalsaLio.Services.Translation
{
    public class TranslationService : CrudService<Entities.Translation>
    {
        protected override string Endpoint => Endpoints.ConfigService;

        protected override bool FilterBrand => false;

        protected override string Entity => "translation";

        public async Task<System.Collections.Generic.List<Entities.Translation>> GetByApplicationId(int id)
        {
            // The id is handed to the base Get as its own argument next to the route, not written
            // into the path string.
            return await this.Get<System.Collections.Generic.List<Entities.Translation>>(
                "translation/byapplicationid", id);
        }
    }
}
