using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Galdadex.Tests.Backend
{
    public class StoreQueryTests : BackendFixture
    {
        [Fact]
        public async Task Filters_with_suffixes_sort_and_paging_answer_like_the_services()
        {
            var token = await Guest();
            // the app's news query: valid today or open-ended, a '+' sent unescaped and a stray leading '?'
            var query = "/core/api/v1/content/newsAndEvents??ValidFromDateMaxEq=2026-06-01T00:00:00&validFromDateOrEmpty=True"
                + "&ValidToDateMinEq=2026-06-01T00:00:00&ValidToDateOrEmpty=True&sort=+Title&pageNumber=1&pageSize=2";
            var first = await Call(HttpMethod.Get, query, token);
            Assert.Equal(new[] { "Pizza night", "Spring menu" }, first.Body.AsArray().Select(c => (string)c["Title"]));
            var pagination = JsonNode.Parse(first.Response.Headers.GetValues("OTApi-Pagination").Single());
            Assert.Equal(3, (int)pagination["TotalCount"]);
            Assert.True((bool)pagination["HasNext"]);

            var second = await Call(HttpMethod.Get, query.Replace("pageNumber=1", "pageNumber=2"), token);
            Assert.Equal("Welcome to Galdadex", (string)second.Body.AsArray().Single()["Title"]);

            var homeDescending = await Call(HttpMethod.Get, "/core/api/v1/content?brandId=" + Brand + "&ShowInHome=True&ContentTypeMaxEq=2&sort=-ContentType,+Title", token);
            Assert.Equal(new[] { "10% off take-away", "Spring menu", "Welcome to Galdadex" }, homeDescending.Body.AsArray().Select(c => (string)c["Title"]));

            var noStore = await Call(HttpMethod.Get, "/core/api/v1/content?StoreIdEmpty=True&ContentTypeMinEq=3", token);
            Assert.Empty(noStore.Body.AsArray());
        }
    }
}
