using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Galdadex.Tests.Backend
{
    public class PaymentTests : BackendFixture
    {
        const string Bill = "7a000000-0000-4000-8000-000000000001";
        const string Table = "/payment/api/v1/transaction/table/";

        static string Item(int n) => $"17e00000-0000-4000-8000-{n:000000000000}";

        async Task<string> Joined(string email, string password)
        {
            var token = (await Password(email, password)).AccessToken;
            Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Post, $"{Table}join/{Bill}/True", token)).Status);
            return token;
        }

        [Fact]
        public async Task Join_asks_for_force_when_the_customer_already_joined()
        {
            var token = (await Password(Demo, DemoPassword)).AccessToken;
            var found = await Call(HttpMethod.Get, $"{Table}getByPin/{Brand}/{Uri.EscapeDataString("https://galdadex.test/table/ST01/12?k=9f3a")}", token);
            Assert.Equal(Bill, (string)found.Body["TransactionId"]);
            Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Post, $"{Table}join/{Bill}/False", token)).Status);
            var again = await Call(HttpMethod.Post, $"{Table}join/{Bill}/False", token);
            Assert.Equal(12012, (int)again.Body["Code"]);
            Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Post, $"{Table}join/{Bill}/True", token)).Status);
        }

        [Fact]
        public async Task An_item_toggles_between_free_and_the_caller_and_others_items_are_refused()
        {
            var demo = await Joined(Demo, DemoPassword);
            var ali = await Joined("ali@galdadex.test", "Ali-1234");
            var bill = (await Call(HttpMethod.Post, $"{Table}selectItem/{Bill}/{Item(3)}", demo)).Body;
            Assert.Equal("c0570000-0000-4000-8000-000000000001", (string)bill["Items"][2]["CustomerId"]);
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Post, $"{Table}selectItem/{Bill}/{Item(3)}", ali)).Status);
            Assert.Equal(HttpStatusCode.Conflict, (await Call(HttpMethod.Post, $"{Table}selectItem/{Bill}/{Item(1)}", demo)).Status);
            bill = (await Call(HttpMethod.Post, $"{Table}selectItem/{Bill}/{Item(3)}", demo)).Body;
            Assert.Null(bill["Items"][2]["CustomerId"]);

            bill = (await Call(HttpMethod.Post, $"{Table}selectAllItems/{Bill}/True", demo)).Body;
            Assert.Equal(4, bill["Items"].AsArray().Count(i => (string)i["CustomerId"] == "c0570000-0000-4000-8000-000000000001"));
            Assert.Equal("c0570000-0000-4000-8000-000000000002", (string)bill["Items"][0]["CustomerId"]);
        }

        [Fact]
        public async Task Checkout_totals_the_callers_items_less_his_wallet_and_the_gateway_callback_marks_them_paid()
        {
            var demo = await Joined(Demo, DemoPassword);
            var received = new BlockingCollection<string>();
            var hub = new HubConnectionBuilder().WithUrl(Url + "/notification/hub", o =>
            {
                o.SkipNegotiation = true;
                o.Transports = HttpTransportType.WebSockets;
                o.AccessTokenProvider = () => Task.FromResult(demo);
            }).Build();
            hub.On<string>("ReceiveNotification", received.Add);
            await hub.StartAsync();
            await hub.InvokeAsync("AddToGroup", Guid.Parse(Bill));

            await Call(HttpMethod.Post, $"{Table}selectAllItems/{Bill}/True", demo);
            Assert.Equal(12.4m, (decimal)(await Call(HttpMethod.Get, $"{Table}calculateDiscount?transactionId={Bill}", demo)).Body["DiscountLoyalty"]);
            await Call(HttpMethod.Post, $"{Table}lockItemsForPayment/{Bill}", demo);
            await Call(HttpMethod.Post, $"{Table}checkout/{Bill}/True/False", demo);
            Assert.False((bool)(await Call(HttpMethod.Post, $"{Table}checkForChanges/{Bill}", demo)).Body["Value"]);
            var share = (await Call(HttpMethod.Get, "/payment/api/v1/customerTransaction/forCustomer?TransactionType=0", demo)).Body[0];
            Assert.Equal(16.5m, (decimal)share["Total"]);
            Assert.Equal(4.1m, (decimal)share["GrandTotal"]);

            var attempt = (await Call(HttpMethod.Post, $"/payment/api/v1/cardTransaction/forCustomer/{Bill}?customerCardId=null&customerInvoiceDataId=null", demo)).Body;
            var codTrans = Convert.ToBase64String(Guid.Parse((string)attempt["CardTransactionId"]).ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var receiver = Url + "/payment/api/v1/zenrozo/paymentReceiver";
            Assert.Equal(HttpStatusCode.BadRequest, (await Http.PostAsync(receiver, new FormUrlEncodedContent(new Dictionary<string, string> { ["codTrans"] = codTrans, ["esito"] = "OK", ["importo"] = "999" }))).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await Http.PostAsync(receiver, new FormUrlEncodedContent(new Dictionary<string, string> { ["codTrans"] = codTrans, ["esito"] = "OK", ["importo"] = "410", ["codAut"] = "A1" }))).StatusCode);

            share = (await Call(HttpMethod.Get, $"/payment/api/v1/customerTransaction/forCustomer?CustomerTransactionId={share["CustomerTransactionId"]}", demo)).Body[0];
            Assert.True((bool)share["Completed"]);
            Assert.Equal(1, (int)share["CustomerTransactionStatus"]);
            var bill = (await Call(HttpMethod.Get, $"/payment/api/v1/transaction/forCustomer/{Bill}", demo)).Body;
            Assert.Equal(2, (int)bill["TransactionStatus"]);
            Assert.Equal(4, bill["Items"].AsArray().Count(i => (int)i["ItemStatus"] == 1));
            Assert.Equal(0.04m, (decimal)(await Call(HttpMethod.Get, $"/loyalty/api/v1/loyaltyCustomer/forCustomer/{Brand}", demo)).Body["Wallet"]);

            string paid = null;
            while (paid == null && received.TryTake(out var json, 5000))
                if ((string)JsonNode.Parse(json)["MessageType"] == "TransacionPaid") paid = json;
            Assert.False((bool)JsonNode.Parse(paid)["Message"]["PaidInFull"]);
            await hub.DisposeAsync();
        }

        [Fact]
        public async Task Take_away_lines_are_keyed_by_article_and_option_set()
        {
            var demo = (await Password(Demo, DemoPassword)).AccessToken;
            var now = DateTime.Now;
            var slot = now.Date.AddMinutes(30 * Math.Ceiling((now - now.Date).TotalMinutes / 30));
            if (slot.TimeOfDay >= new TimeSpan(23, 0, 0)) slot = now.Date.AddDays(1);
            var order = (await Call(HttpMethod.Post, $"/payment/api/v1/transaction/takeAway/create?brandId={Brand}&storeId=5703e000-0000-4000-8000-000000000003&bookingDate={slot:s}", demo)).Body;
            var id = (string)order["TransactionId"];
            string Line(string options) => $"{{\"ItemId\":\"P01\",\"TransactionId\":\"{id}\",\"Description\":\"Margherita\",\"ItemDetails\":[{options}]}}";
            const string mozzarella = "{\"ExternalId\":\"X01\",\"Description\":\"Extra mozzarella\",\"Quantity\":1}", basil = "{\"ExternalId\":\"X02\",\"Description\":\"Basil\",\"Quantity\":1}";
            await Call(HttpMethod.Post, "/payment/api/v1/transaction/takeAway/addItem?quantity=2", demo, Line(""));
            await Call(HttpMethod.Post, "/payment/api/v1/transaction/takeAway/addItem?quantity=1", demo, Line(mozzarella + "," + basil));
            await Call(HttpMethod.Post, "/payment/api/v1/transaction/takeAway/addItem?quantity=1", demo, Line(basil + "," + mozzarella));
            await Call(HttpMethod.Post, "/payment/api/v1/transaction/takeAway/removeItem", demo, Line(""));

            order = (await Call(HttpMethod.Get, $"/payment/api/v1/transaction/forCustomer/{id}", demo)).Body;
            Assert.Equal(new[] { 1, 2 }, order["Items"].AsArray().Select(i => (int)i["Quantity"]));
            Assert.Equal(24m, (decimal)order["Total"]);
            Assert.Equal(HttpStatusCode.NotFound, (await Call(HttpMethod.Post, "/payment/api/v1/transaction/takeAway/removeItem", demo, Line(mozzarella))).Status);

            order = (await Call(HttpMethod.Post, "/payment/api/v1/transaction/takeAway/checkout", demo, $"{{\"TransactionId\":\"{id}\",\"Barcodes\":[],\"UseLoyaltyDiscount\":true}}")).Body;
            Assert.Equal(11.6m, (decimal)order["GrandTotal"]);
        }
    }
}
