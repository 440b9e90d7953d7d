/*
 * Configures the generic CRUD service for article–store records on the core-service endpoint under
 * "articleStore", with the brand filter off.
 */
using JalsaLio.Common;
using JalsaLio.Services.ArticleStore.Entities;

namespace JalsaLio.Services.ArticleStore
{
    public class ArticleStoreService : CrudService<Entities.ArticleStore>
    {
        protected override string Endpoint => Endpoints.CoreService;
        protected override bool FilterBrand { get { return false; } }
        protected override string Entity => "articleStore";
    }
}
