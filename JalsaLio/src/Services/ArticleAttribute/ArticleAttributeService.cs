/*
 * Configures the generic CRUD service for article attributes against the core-service endpoint
 * under entity name "articleAttribute", with the brand filter on.
 */
using JalsaLio.Common;
using JalsaLio.Services.ArticleAttribute.Entities;

namespace JalsaLio.Services.ArticleAttribute
{
    public class ArticleAttributeService : CrudService<Entities.ArticleAttribute>
    {
        protected override string Endpoint => Endpoints.CoreService;
        protected override bool FilterBrand { get { return true; } }
        protected override string Entity => "articleAttribute";

    }
}
