// Stand-in for the chain's servers: how the REST calls are routed (one path prefix per service,
// then /api/v1/), and the config, document, loyalty and couponing services' calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace Galdadex.Backend
{
    /// <summary>One call: its context, parsed body and query, on the shared store.</summary>
    public class Call
    {
        public HttpContext Context { get; init; }
        public Server Server { get; init; }
        public JsonNode Body { get; init; }
        public Dictionary<string, string> Query { get; init; }
        public Store Store => Server.Store;
        public JsonObject Customer => Server.Customer(Context);
        public DateTime Now => DateTime.Now;

        public string Route(string name) => Uri.UnescapeDataString(Context.Request.RouteValues[name]?.ToString() ?? "");
        public string Q(string name) => Query.TryGetValue(name, out var v) ? v : null;
        public string Required(string name) => string.IsNullOrWhiteSpace(Q(name)) ? throw new ApiException(400, $"{name} is required") : Q(name);
        public List<JsonObject> List(IEnumerable<JsonObject> source, params string[] skip) => Store.List(source, Query, Context.Response, skip);
        public string BaseUrl => $"{Context.Request.Scheme}://{Context.Request.Host}{Context.Request.PathBase}";

        readonly List<(string Group, string Json)> _notifications = new();

        /// <summary>Queues a hub notification to the transaction's group, sent once the call is done: a JSON string, MessageType by name.</summary>
        public void Notify(JsonObject transaction, string type, JsonObject message)
        {
            var group = Store.Str(transaction["TransactionId"]);
            _notifications.Add((group, new JsonObject { ["GroupId"] = group, ["MessageType"] = type, ["Message"] = message }.ToJsonString()));
        }

        public async Task SendNotifications()
        {
            var hub = Context.RequestServices.GetRequiredService<IHubContext<NotificationHub>>();
            foreach (var (group, json) in _notifications) await hub.Clients.Group(group).SendAsync("ReceiveNotification", json);
        }
    }

    public static partial class Api
    {
        static void On(WebApplication app, Server server, string verb, string service, string pattern, Func<Call, object> handler)
        {
            app.MapMethods($"/{service}/api/v1/{pattern}", new[] { verb }, async (HttpContext context) =>
            {
                string text;
                using (var reader = new StreamReader(context.Request.Body)) text = await reader.ReadToEndAsync();
                var call = new Call { Context = context, Server = server, Body = Store.Parse(text), Query = Store.Query(context.Request) };
                object result;
                lock (server.Store.Lock) result = handler(call);
                await call.SendNotifications();
                switch (result)
                {
                    case IResult r: await r.ExecuteAsync(context); break;
                    case null: break;
                    case IEnumerable<JsonObject> list: await context.Response.WriteAsJsonAsync(new JsonArray(list.Select(Out).ToArray())); break;
                    default: await context.Response.WriteAsJsonAsync(Out((JsonNode)result)); break;
                }
            });
        }

        /// <summary>A copy for the wire: fields starting with '_' are the stand-in's own and never sent.</summary>
        public static JsonNode Out(JsonNode node)
        {
            switch (node)
            {
                case JsonObject o:
                    var copy = Store.Obj();
                    foreach (var (key, value) in o)
                        if (!key.StartsWith('_')) copy[key] = Out(value);
                    return copy;
                case JsonArray a:
                    return new JsonArray(a.Select(Out).ToArray());
                default:
                    return node?.DeepClone();
            }
        }

        static JsonObject Value(object value) => new JsonObject { ["Value"] = JsonValue.Create(value) };

        static JsonObject NotFound(JsonObject found, string what) => found ?? throw new ApiException(404, $"{what} not found");

        public static void Map(WebApplication app, Server server)
        {
            void Get(string service, string pattern, Func<Call, object> h) => On(app, server, "GET", service, pattern, h);
            void Post(string service, string pattern, Func<Call, object> h) => On(app, server, "POST", service, pattern, h);
            void Put(string service, string pattern, Func<Call, object> h) => On(app, server, "PUT", service, pattern, h);
            void Delete(string service, string pattern, Func<Call, object> h) => On(app, server, "DELETE", service, pattern, h);

            // config
            Get("config", "configuration/byapplicationid/{id}", c =>
            {
                var application = Application(c);
                var prefix = Store.Str(application["ConfigPrefix"]);
                return (application["Configurations"] as JsonArray).OfType<JsonObject>().Select(e => new JsonObject
                {
                    ["ConfigurationId"] = (Store.Bool(e["Unprefixed"]) ? "" : prefix) + Store.Str(e["ConfigurationId"]),
                    ["DataType"] = e["DataType"]?.DeepClone(),
                    ["Value"] = Store.Str(e["Value"]),
                    ["Crypted"] = false,
                }).ToList();
            });
            Get("config", "translation/byapplicationid/{id}", c =>
            {
                var application = Application(c);
                var prefix = Store.Str(application["ConfigPrefix"]);
                return (application["Translations"] as JsonObject).Select(t => new JsonObject
                {
                    ["TranslationId"] = prefix + t.Key,
                    ["Value"] = t.Value.ToJsonString(),
                }).ToList();
            });

            // document: images are fetched without a bearer
            Get("document", "file/get", c =>
            {
                var file = NotFound(c.Store.Find("Files", "FileId", c.Required("fileId")), "File");
                return Results.Bytes(Convert.FromBase64String(Store.Str(file["_Data"])), Store.Str(file["ContentType"]), Store.Str(file["Name"]));
            });

            // loyalty
            Get("loyalty", "loyaltyCustomer/forCustomer/{brandId}", c => Loyalty(c, c.Route("brandId")));
            Get("loyalty", "loyaltyCustomer/transactions/{brandId}", c =>
            {
                var loyalty = Loyalty(c, c.Route("brandId"));
                var next = NextLevel(c, loyalty);
                decimal transactions = Store.Dec(loyalty["_Transactions"]), amount = Store.Dec(loyalty["_Amount"]);
                return new JsonObject
                {
                    ["Transactions"] = transactions,
                    ["Amount"] = amount,
                    ["TransactionsToNextLevel"] = next == null ? 0 : Math.Max(0, Store.Dec(next["Transactions"]) - transactions),
                    ["AmountToNextLevel"] = next == null ? 0 : Math.Max(0, Store.Dec(next["Amount"]) - amount),
                    ["NextProfile"] = Store.Str(next?["Profile"]),
                };
            });
            Get("loyalty", "loyaltyCustomer/movements", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                var brandId = c.Required("brandId");
                int.TryParse(c.Q("firstElement"), out var first);
                var size = int.TryParse(c.Q("pageSize"), out var s) && s > 0 ? s : 20;
                return c.Store.All("LoyaltyMovements")
                    .Where(m => Store.Same(m["CustomerId"], customerId) && Store.Same(m["BrandId"], brandId))
                    .OrderByDescending(m => Store.ParseDate(Store.Str(m["Date"]))).Skip(Math.Max(0, first)).Take(size).ToList();
            });
            Post("loyalty", "loyaltyCustomer/receiptScan/{brandId}", c =>
            {
                var brandId = c.Route("brandId");
                var loyalty = Loyalty(c, brandId);
                var receipt = c.Store.All("Receipts").FirstOrDefault(r => Store.Same(r["Code"], c.Required("code")) && Store.Same(r["BrandId"], brandId))
                    ?? throw new ApiException(404, "Receipt not recognised");
                if (receipt["ScannedBy"] != null)
                {
                    throw new ApiException(409, "Receipt already scanned");
                }
                receipt["ScannedBy"] = Store.Str(loyalty["CustomerId"]);
                Credit(c, loyalty, (int)Store.Dec(receipt["Points"]), Store.Dec(receipt["Amount"]));
                return null;
            });
            Post("loyalty", "loyaltyCustomer/addBusinessAgreement/{brandId}", c =>
            {
                var brandId = c.Route("brandId");
                var loyalty = Loyalty(c, brandId);
                var agreement = c.Store.All("BusinessAgreements").FirstOrDefault(a => Store.Same(a["Code"], c.Required("code")) && Store.Same(a["BrandId"], brandId))
                    ?? throw new ApiException(404, "Convention code not recognised");
                loyalty["_BusinessAgreement"] = Store.Str(agreement["Code"]);
                return null;
            });
            Post("loyalty", "loyaltyCustomer/registerDevice/{brandId}/{mobileType}/{*token}", c =>
            {
                var customer = c.Customer;
                if (customer["_Devices"] is not JsonArray devices) customer["_Devices"] = devices = new JsonArray();
                var token = c.Route("token");
                foreach (var old in devices.OfType<JsonObject>().Where(d => Store.Same(d["Token"], token)).ToList()) devices.Remove(old);
                devices.Add(new JsonObject { ["BrandId"] = c.Route("brandId"), ["MobileType"] = int.Parse(c.Route("mobileType")), ["Token"] = token });
                return null;
            });

            // couponing: one barcode per customer and promotion
            Get("couponing", "barcode/consume/{promotionId}", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                var promotionId = c.Route("promotionId");
                var promotion = c.Store.All("Contents").FirstOrDefault(p => Store.Same(p["PromoId"], promotionId))
                    ?? throw new ApiException(404, "Promotion not found");
                if (promotion["ValidToDate"] != null && Store.ParseDate(Store.Str(promotion["ValidToDate"])) < c.Now.Date)
                {
                    throw new ApiException(409, "Promotion expired");
                }
                var barcodes = c.Store["Barcodes"];
                var barcode = barcodes.OfType<JsonObject>().FirstOrDefault(b => Store.Same(b["PromotionId"], promotionId) && Store.Same(b["_CustomerId"], customerId));
                if (barcode == null)
                {
                    var digits = "200" + (1000000000L + barcodes.Count).ToString().Substring(1);
                    var sum = digits.Select((d, i) => (d - '0') * (i % 2 == 0 ? 1 : 3)).Sum();
                    barcode = new JsonObject(Store.Ci)
                    {
                        ["BarcodeId"] = Guid.NewGuid(), ["PromotionId"] = promotionId, ["EanCode"] = digits + (10 - sum % 10) % 10, ["_CustomerId"] = customerId,
                    };
                    barcodes.Add(barcode);
                }
                return barcode;
            });

            MapCore(app, server, Get, Post, Put);
            MapPayment(app, server, Get, Post, Put, Delete);
        }

        static JsonObject Application(Call c) => NotFound(c.Store.Find("Applications", "ApplicationId", c.Route("id")), "Application");

        /// <summary>The caller's loyalty account for the brand, opened when missing.</summary>
        public static JsonObject Loyalty(Call c, string brandId)
        {
            var customer = c.Customer;
            var customerId = Store.Str(customer["CustomerId"]);
            var loyalty = c.Store.All("Loyalties").FirstOrDefault(l => Store.Same(l["CustomerId"], customerId) && Store.Same(l["BrandId"], brandId));
            if (loyalty == null)
            {
                NotFound(c.Store.Find("Brands", "BrandId", brandId), "Brand");
                loyalty = new JsonObject(Store.Ci)
                {
                    ["LoyaltyCustomerId"] = Guid.NewGuid(), ["CustomerId"] = customerId, ["BrandId"] = brandId,
                    ["Login"] = Store.Str(customer["Email"]), ["CardCode"] = Store.Str(customer["CardCode"]),
                    ["Score"] = 0, ["Wallet"] = 0m, ["ScoreCredit"] = 0m, ["_Transactions"] = 0, ["_Amount"] = 0m,
                };
                c.Store["Loyalties"].Add(loyalty);
                loyalty["Profile"] = Store.Str(Levels(c, loyalty).FirstOrDefault()?["Profile"]);
                Card(c, loyalty);
            }
            return loyalty;
        }

        static List<JsonObject> Levels(Call c, JsonObject loyalty) =>
            (c.Store.Find("Brands", "BrandId", Store.Str(loyalty["BrandId"]))?["LoyaltyLevels"] as JsonArray)?.OfType<JsonObject>()
                .OrderBy(l => Store.Dec(l["Amount"])).ToList() ?? new List<JsonObject>();

        static JsonObject NextLevel(Call c, JsonObject loyalty) =>
            Levels(c, loyalty).FirstOrDefault(l => Store.Dec(l["Amount"]) > Store.Dec(loyalty["_Amount"]));

        /// <summary>Credits points for a purchase: score, wallet at the brand's points value, movement and level.</summary>
        public static void Credit(Call c, JsonObject loyalty, int points, decimal amount)
        {
            var brand = c.Store.Find("Brands", "BrandId", Store.Str(loyalty["BrandId"]));
            loyalty["Score"] = (int)Store.Dec(loyalty["Score"]) + points;
            loyalty["Wallet"] = Store.Dec(loyalty["Wallet"]) + points * Store.Dec(brand?["PointValue"]);
            loyalty["_Transactions"] = (int)Store.Dec(loyalty["_Transactions"]) + 1;
            loyalty["_Amount"] = Store.Dec(loyalty["_Amount"]) + amount;
            loyalty["Profile"] = Store.Str(Levels(c, loyalty).LastOrDefault(l => Store.Dec(l["Amount"]) <= Store.Dec(loyalty["_Amount"]))?["Profile"] ?? loyalty["Profile"]);
            var movements = c.Store["LoyaltyMovements"];
            movements.Add(new JsonObject(Store.Ci)
            {
                ["Id"] = movements.Count + 1, ["CustomerId"] = Store.Str(loyalty["CustomerId"]), ["BrandId"] = Store.Str(loyalty["BrandId"]),
                ["MovementType"] = 0, ["PointsQuantity"] = points, ["PointsQuantityText"] = $"+{points}",
                ["Date"] = Store.Date(c.Now), ["Expiration"] = Store.Date(c.Now.Date.AddYears(1)),
            });
            Card(c, loyalty);
        }

        /// <summary>The customer's card fields (what customer/forCustomer answers) follow his loyalty record.</summary>
        static void Card(Call c, JsonObject loyalty)
        {
            var customer = c.Store.Find("Customers", "CustomerId", Store.Str(loyalty["CustomerId"]));
            if (customer == null) return;
            customer["CardScore"] = (int)Store.Dec(loyalty["Score"]);
            customer["CardWallet"] = Store.Dec(loyalty["Wallet"]);
            customer["CardProfile"] = Store.Str(loyalty["Profile"]);
        }
    }
}
