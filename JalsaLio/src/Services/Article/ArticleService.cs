/*
 * Configures the generic CRUD service for articles: core-service endpoint, entity name "article",
 * brand filter on.
 */
using JalsaLio.Common;
using JalsaLio.Services.Article.Entities;

namespace JalsaLio.Services.Article
{
    public class ArticleService : CrudService<Entities.Article>
    {
        protected override string Endpoint => Endpoints.CoreService;
        protected override bool FilterBrand { get { return true; } }
        protected override string Entity => "article";

    }
}
