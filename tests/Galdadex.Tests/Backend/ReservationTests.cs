using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Galdadex.Tests.Backend
{
    public class ReservationTests : BackendFixture
    {
        const string Store = "5703e000-0000-4000-8000-000000000001";
        const string Dinner = "5e7c0000-0000-4000-8000-000000000012";

        [Fact]
        public async Task Only_own_future_acquired_or_confirmed_reservations_can_be_cancelled()
        {
            var token = (await Password(Demo, DemoPassword)).AccessToken;
            var day = DateTime.Today.AddDays(3).ToString("yyyy-MM-dd");
            var affluence = (await Call(HttpMethod.Get, $"/core/api/v1/storeService/getAffluence?storeId={Store}&date={day}T00:00:00", token)).Body;
            Assert.Contains(affluence["Slots"].AsArray(), s => (string)s["FromTime"] == "20:00:00" && (int)s["Availability"] == 30);

            var id = Guid.NewGuid();
            var body = $"{{\"ReservationId\":\"{id}\",\"StoreId\":\"{Store}\",\"StoreServiceId\":\"{Dinner}\",\"ReservationDate\":\"{day}T20:00:00Z\",\"SeatsNumber\":4}}";
            var created = await Call(HttpMethod.Post, "/core/api/v1/reservation/forCustomer", token, body);
            Assert.Equal(0, (int)created.Body["Status"]);
            affluence = (await Call(HttpMethod.Get, $"/core/api/v1/storeService/getAffluence?storeId={Store}&date={day}T00:00:00", token)).Body;
            Assert.Contains(affluence["Slots"].AsArray(), s => (string)s["FromTime"] == "20:00:00" && (int)s["Availability"] == 26);

            var cancelled = await Call(HttpMethod.Put, $"/core/api/v1/reservation/cancelForCustomer/{id}", token);
            Assert.Equal(5, (int)cancelled.Body["Status"]);
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Put, $"/core/api/v1/reservation/cancelForCustomer/{id}", token)).Status);

            // the seeded past reservation, and another customer's
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Put, "/core/api/v1/reservation/cancelForCustomer/4e5e0000-0000-4000-8000-000000000002", token)).Status);
            Galdadex.Backend.Server.Of(App).Store.Find("Reservations", "ReservationId", "4e5e0000-0000-4000-8000-000000000001")["CustomerId"] = Guid.NewGuid().ToString();
            Assert.Equal(HttpStatusCode.NotFound, (await Call(HttpMethod.Put, "/core/api/v1/reservation/cancelForCustomer/4e5e0000-0000-4000-8000-000000000001", token)).Status);
        }
    }
}
