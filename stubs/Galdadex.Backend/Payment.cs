// Stand-in for the chain's servers: the payment service (table bills shared by the diners,
// take-away orders, card payment attempts, saved cards, invoice data, VAT lookup), the card
// gateway's server-to-server callback that marks payments paid, and the notification hub.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;

namespace Galdadex.Backend
{
    /// <summary>The notification hub: a diner joins the group of the bill he has joined.</summary>
    public class NotificationHub : Hub
    {
        readonly Server _server;

        public NotificationHub(Server server)
        {
            _server = server;
        }

        public async Task AddToGroup(Guid transactionId)
        {
            lock (_server.Store.Lock)
            {
                var customerId = Store.Str(_server.Customer(Context.GetHttpContext())["CustomerId"]);
                var transaction = _server.Store.Find("Transactions", "TransactionId", transactionId);
                if (transaction == null || !Api.Joined(transaction, customerId))
                {
                    throw new HubException("Join the bill first");
                }
            }
            await Groups.AddToGroupAsync(Context.ConnectionId, transactionId.ToString());
        }

        public Task RemoveFromGroup(Guid transactionId) => Groups.RemoveFromGroupAsync(Context.ConnectionId, transactionId.ToString());
    }

    public static partial class Api
    {
        const int JoinNeedsForce = 12012, BillClosed = 12105;
        const decimal PointsPerEuro = 1;

        static void MapPayment(WebApplication app, Server server, Action<string, string, Func<Call, object>> Get, Action<string, string, Func<Call, object>> Post,
            Action<string, string, Func<Call, object>> Put, Action<string, string, Func<Call, object>> Delete)
        {
            app.MapHub<NotificationHub>("/notification/hub");

            // the caller's transactions and his shares of them
            Get("payment", "transaction/forCustomer/{id:guid}", c => Transaction(c, c.Route("id"), false));
            Get("payment", "transaction/forCustomer", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                return c.List(c.Store.All("Transactions").Where(t => Joined(t, customerId)));
            });
            Get("payment", "customerTransaction/forCustomer", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                return c.List(c.Store.All("Transactions").SelectMany(t => Shares(t).Where(s => Store.Same(s["CustomerId"], customerId)).Select(s =>
                {
                    var copy = (JsonObject)Out(s);
                    copy["TransactionType"] = t["TransactionType"]?.DeepClone();
                    copy["Transaction"] = Out(t);
                    return copy;
                })));
            });

            // table bill
            Get("payment", "transaction/table/getByPin/{brandId}/{code}", c =>
            {
                var code = c.Route("code");
                var bill = c.Store.All("Transactions").FirstOrDefault(t => Store.Dec(t["TransactionType"]) == 0 && Store.Same(t["BrandId"], c.Route("brandId"))
                    && (Store.Same(t["Pin"], code) || Store.Same(t["_QrCode"], code) || Store.Same(t["_QrCode"], code.Replace('+', ' '))));
                if (bill == null || Store.Dec(bill["TransactionStatus"]) == 1)
                {
                    throw new ApiException(404, "No open bill for this code");
                }
                return bill;
            });
            Post("payment", "transaction/table/join/{id}/{force}", c =>
            {
                var bill = Bill(c, c.Route("id"), false);
                var customerId = Store.Str(c.Customer["CustomerId"]);
                if (Joined(bill, customerId) && !bool.Parse(c.Route("force")))
                {
                    throw new ApiException(409, "You joined this bill from another device", JoinNeedsForce);
                }
                if (!Joined(bill, customerId)) ((JsonArray)bill["_Joined"]).Add(customerId);
                c.Notify(bill, "NewUser", new JsonObject { ["TransactionId"] = Store.Str(bill["TransactionId"]), ["CustomerId"] = customerId });
                return bill;
            });
            Post("payment", "transaction/table/selectItem/{id}/{itemId}", c =>
            {
                var bill = Bill(c, c.Route("id"));
                var customerId = Store.Str(c.Customer["CustomerId"]);
                var item = Items(bill).FirstOrDefault(i => Store.Same(i["ItemId"], c.Route("itemId"))) ?? throw new ApiException(404, "Item not found");
                if (Store.Dec(item["ItemStatus"]) == 1 || Store.Bool(item["Locked"]) || (item["CustomerId"] != null && !Store.Same(item["CustomerId"], customerId)))
                {
                    throw new ApiException(409, "This item is paid or chosen by another diner");
                }
                var selected = item["CustomerId"] == null;
                item["CustomerId"] = selected ? customerId : null;
                c.Notify(bill, "SelectedItem", new JsonObject
                {
                    ["TransactionId"] = Store.Str(bill["TransactionId"]), ["ItemIdList"] = new JsonArray(Store.Str(item["ItemId"])), ["CustomerId"] = customerId, ["Selected"] = selected,
                });
                return bill;
            });
            Post("payment", "transaction/table/selectAllItems/{id}/{onlyUnselected}", c =>
            {
                var bill = Bill(c, c.Route("id"));
                var customerId = Store.Str(c.Customer["CustomerId"]);
                var onlyFree = bool.Parse(c.Route("onlyUnselected"));
                var taken = Items(bill).Where(i => Store.Dec(i["ItemStatus"]) == 0 && !Store.Bool(i["Locked"]) && !Store.Same(i["CustomerId"], customerId)
                    && (!onlyFree || i["CustomerId"] == null)).ToList();
                foreach (var item in taken) item["CustomerId"] = customerId;
                c.Notify(bill, "SelectedItem", new JsonObject
                {
                    ["TransactionId"] = Store.Str(bill["TransactionId"]), ["ItemIdList"] = new JsonArray(taken.Select(i => (JsonNode)Store.Str(i["ItemId"])).ToArray()),
                    ["CustomerId"] = customerId, ["Selected"] = true,
                });
                return bill;
            });
            Post("payment", "transaction/table/lockItemsForPayment/{id}", c => Lock(c, true));
            Post("payment", "transaction/table/unlockItems/{id}", c => Lock(c, false));
            Post("payment", "transaction/table/exit/{id}", c =>
            {
                var bill = Bill(c, c.Route("id"), false);
                var customerId = Store.Str(c.Customer["CustomerId"]);
                foreach (var item in Own(bill, customerId).Where(i => !Store.Bool(i["Locked"]))) item["CustomerId"] = null;
                ((JsonArray)bill["_Joined"]).Remove(((JsonArray)bill["_Joined"]).FirstOrDefault(j => Store.Same(j, customerId)));
                c.Notify(bill, "ItemListChanged", new JsonObject { ["TransactionId"] = Store.Str(bill["TransactionId"]) });
                return bill;
            });
            Post("payment", "transaction/table/checkout/{id}/{applyDiscount}/{requestInvoice}", c =>
            {
                var bill = Bill(c, c.Route("id"));
                var own = Own(bill, Store.Str(c.Customer["CustomerId"])).ToList();
                if (own.Count == 0)
                {
                    throw new ApiException(409, "Choose what to pay first");
                }
                Checkout(c, bill, own, bool.Parse(c.Route("applyDiscount")), bool.Parse(c.Route("requestInvoice")));
                c.Notify(bill, "ItemListChanged", new JsonObject { ["TransactionId"] = Store.Str(bill["TransactionId"]) });
                return bill;
            });
            Post("payment", "transaction/table/checkForChanges/{id}", c =>
            {
                var bill = Bill(c, c.Route("id"));
                var share = OpenShare(bill, Store.Str(c.Customer["CustomerId"]));
                return Value(share == null || Store.Str(share["_Items"]) != Snapshot(Own(bill, Store.Str(c.Customer["CustomerId"]))));
            });
            Get("payment", "transaction/table/calculateDiscount", c =>
            {
                var bill = Bill(c, c.Required("transactionId"));
                return Discount(c, bill, Own(bill, Store.Str(c.Customer["CustomerId"])).Sum(Amount));
            });
            Post("payment", "transaction/table/registerPayment/{id}/{cardTransactionId}", c => RegisterPayment(c));

            // a payment attempt: its id's short form is the gateway's codTrans
            Post("payment", "cardTransaction/forCustomer/{id}", c =>
            {
                var customer = c.Customer;
                var transaction = Transaction(c, c.Route("id"), true);
                var share = OpenShare(transaction, Store.Str(customer["CustomerId"])) ?? throw new ApiException(409, "Check out first");
                var card = Id(c.Q("customerCardId"));
                if (card != null && !c.Store.All("CustomerCards").Any(k => Store.Same(k["CustomerCardId"], card) && Store.Same(k["CustomerId"], Store.Str(customer["CustomerId"]))))
                {
                    throw new ApiException(404, "Card not found");
                }
                var invoice = Id(c.Q("customerInvoiceDataId"));
                if (invoice != null && !c.Store.All("CustomerInvoiceDatas").Any(k => Store.Same(k["CustomerInvoiceDataId"], invoice) && Store.Same(k["CustomerId"], Store.Str(customer["CustomerId"]))))
                {
                    throw new ApiException(404, "Invoice data not found");
                }
                var attempt = new JsonObject(Store.Ci)
                {
                    ["CardTransactionId"] = Guid.NewGuid().ToString(), ["TransactionId"] = Store.Str(transaction["TransactionId"]),
                    ["CustomerTransactionId"] = Store.Str(share["CustomerTransactionId"]), ["CustomerCardId"] = card, ["CustomerInvoiceDataId"] = invoice,
                    ["Amount"] = (int)(Store.Dec(share["GrandTotal"]) * 100), ["Status"] = "Created", ["Created"] = Store.Date(c.Now),
                };
                c.Store["CardTransactions"].Add(attempt);
                return new JsonObject { ["CardTransactionId"] = Store.Str(attempt["CardTransactionId"]) };
            });

            // the card gateway's callback (form or JSON): codTrans, esito OK|KO, importo in cents, codAut
            app.MapPost("/payment/api/v1/zenrozo/paymentReceiver", async (HttpContext context) =>
            {
                var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (context.Request.HasFormContentType)
                    foreach (var pair in await context.Request.ReadFormAsync()) fields[pair.Key] = pair.Value.FirstOrDefault();
                else if ((Store.Parse(await new System.IO.StreamReader(context.Request.Body).ReadToEndAsync()) as JsonObject) is JsonObject json)
                    foreach (var pair in json) fields[pair.Key] = Store.Str(pair.Value);
                var call = new Call { Context = context, Server = server, Query = fields };
                lock (server.Store.Lock)
                {
                    var attempt = Attempt(call, fields.GetValueOrDefault("codTrans")) ?? throw new ApiException(404, "Unknown codTrans");
                    if (Store.Same(attempt["Status"], "Paid"))
                    {
                        return Results.Text("OK");
                    }
                    if (!string.Equals(fields.GetValueOrDefault("esito"), "OK", StringComparison.OrdinalIgnoreCase))
                    {
                        attempt["Status"] = "Refused";
                        return Results.Text("OK");
                    }
                    if (!int.TryParse(fields.GetValueOrDefault("importo"), out var amount) || amount != (int)Store.Dec(attempt["Amount"]))
                    {
                        throw new ApiException(400, "Amount does not match the payment");
                    }
                    MarkPaid(call, attempt, fields.GetValueOrDefault("codAut"));
                }
                await call.SendNotifications();
                return Results.Text("OK");
            });

            // take-away orders
            Post("payment", "transaction/takeAway/create", c =>
            {
                var customer = c.Customer;
                var store = NotFound(c.Store.Find("Stores", "StoreId", c.Required("storeId")), "Store");
                var booking = Store.ParseDate(c.Required("bookingDate"));
                var slot = TimeSlots(c, store, booking.Date).FirstOrDefault(s => booking.Date.Add(s.From) == booking);
                if (!Store.Bool(store["EnableTakeAway"]) || slot.Slots == 0 || slot.Used >= slot.Slots || booking < c.Now.AddMinutes(-30))
                {
                    throw new ApiException(409, "This pickup time is not available");
                }
                var order = new JsonObject(Store.Ci)
                {
                    ["TransactionId"] = Guid.NewGuid().ToString(), ["BrandId"] = Store.Str(store["BrandId"]), ["StoreId"] = Store.Str(store["StoreId"]),
                    ["ExternalId"] = $"TA{c.Store["Transactions"].Count + 1:0000}", ["CreationDate"] = Store.Date(c.Now), ["BookingDate"] = Store.Date(booking),
                    ["Total"] = 0m, ["DiscountLoyalty"] = 0m, ["GrandTotal"] = 0m, ["TransactionType"] = 1, ["TransactionStatus"] = 0,
                    ["Items"] = new JsonArray(), ["CustomerTransactions"] = new JsonArray(), ["_Joined"] = new JsonArray(Store.Str(customer["CustomerId"])),
                };
                c.Store["Transactions"].Add(order);
                return order;
            });
            Post("payment", "transaction/takeAway/addItem", c =>
            {
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Item is required");
                var order = Order(c, Store.Str(body["TransactionId"]));
                AddLine(c, order, body, int.TryParse(c.Q("quantity"), out var q) ? q : 1);
                return null;
            });
            Post("payment", "transaction/takeAway/addItems", c =>
            {
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Items are required");
                var order = Order(c, Store.Str(body["TransactionId"]));
                foreach (var line in (body["Items"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()) AddLine(c, order, line, (int)Store.Dec(line["Quantity"]));
                return null;
            });
            Post("payment", "transaction/takeAway/removeItem", c =>
            {
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Item is required");
                var order = Order(c, Store.Str(body["TransactionId"]));
                var key = LineKey(Store.Str(body["ItemId"]), body["ItemDetails"]);
                var item = Items(order).FirstOrDefault(i => LineKey(Store.Str(i["ExternalId"]), i["ItemDetails"]) == key) ?? throw new ApiException(404, "Item not in the order");
                item["Quantity"] = (int)Store.Dec(item["Quantity"]) - 1;
                if (Store.Dec(item["Quantity"]) <= 0) ((JsonArray)order["Items"]).Remove(item);
                Reprice(order);
                return null;
            });
            Get("payment", "transaction/takeAway/calculateDiscount", c =>
            {
                var order = Order(c, c.Required("transactionId"), false);
                return Discount(c, order, Items(order).Sum(Amount));
            });
            Post("payment", "transaction/takeAway/checkout", c =>
            {
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Checkout is required");
                var order = Order(c, Store.Str(body["TransactionId"]));
                if (Items(order).Count == 0)
                {
                    throw new ApiException(409, "The cart is empty");
                }
                Checkout(c, order, Items(order), Store.Bool(body["UseLoyaltyDiscount"]), false);
                order["_Barcodes"] = body["Barcodes"]?.DeepClone();
                return order;
            });
            Post("payment", "transaction/takeAway/delete", c =>
            {
                var order = Order(c, c.Required("transactionId"), false);
                if (bool.Parse(c.Required("deleteTransaction")))
                {
                    c.Store["Transactions"].Remove(order);
                }
                else
                {
                    foreach (var share in Shares(order).Where(s => Store.Dec(s["CustomerTransactionStatus"]) != 1).ToList()) ((JsonArray)order["CustomerTransactions"]).Remove(share);
                    foreach (var item in Items(order)) item["CustomerTransactionId"] = null;
                    Reprice(order);
                }
                return null;
            });
            Post("payment", "transaction/takeAway/registerPayment/{id}/{cardTransactionId}", c => RegisterPayment(c));
            Post("payment", "transaction/takeAway/sendReceipt/{id}/{customerId}", c =>
            {
                var order = Order(c, c.Route("id"), false);
                if (Store.Dec(order["TransactionStatus"]) != 1)
                {
                    throw new ApiException(409, "The order is not paid");
                }
                var customer = c.Customer;
                c.Server.Mail(Store.Str(customer["Email"]), $"Receipt of take-away order {Store.Str(order["ExternalId"])}: " + string.Join(", ",
                    Items(order).Select(i => $"{Store.Dec(i["Quantity"])} x {Store.Str(i["Description"])}")) + $", total {Store.Dec(order["GrandTotal"]):0.00} EUR", null);
                return null;
            });

            // saved cards, from the gateway's add-card result
            Get("payment", "customercard/forCustomer", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                return c.List(c.Store.All("CustomerCards").Where(k => Store.Same(k["CustomerId"], customerId)));
            });
            Post("payment", "customercard/forCustomer", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Card is required");
                var pan = Store.Str(body["Pan"]) ?? "";
                var contract = Store.Str(body["num_contratto"]);
                if (pan.Length < 4 || string.IsNullOrEmpty(contract))
                {
                    throw new ApiException(400, "The card has no number or contract");
                }
                var brand = Store.Str(body["Brand"]) ?? "";
                var types = new[] { "", "visa", "master", "amex|americanexpress", "diners", "discover", "jcb" };
                var type = Array.FindIndex(types, t => t.Length > 0 && t.Split('|').Any(n => brand.Replace(" ", "").Contains(n, StringComparison.OrdinalIgnoreCase)));
                var cards = c.Store["CustomerCards"];
                var card = new JsonObject(Store.Ci)
                {
                    ["CustomerCardId"] = Guid.NewGuid().ToString(), ["CustomerId"] = customerId, ["BrandId"] = Store.Str(body["BrandId"]),
                    ["Description"] = $"{(brand.Length > 0 ? brand : "Card")} {pan[^4..]}", ["HolderName"] = Store.Str(body["HolderName"])?.Trim(),
                    ["CardType"] = Math.Max(0, type), ["LastFourDigits"] = pan[^4..], ["ContractId"] = contract, ["_Expiry"] = Store.Str(body["scadenza_pan"]),
                    ["IsDefault"] = !cards.OfType<JsonObject>().Any(k => Store.Same(k["CustomerId"], customerId)), ["Created"] = Store.Date(c.Now),
                };
                cards.Add(card);
                return card;
            });
            Put("payment", "customercard/setDefaultForCustomer/{id}", c =>
            {
                var card = Own(c, "CustomerCards", "CustomerCardId");
                foreach (var other in c.Store.All("CustomerCards").Where(k => Store.Same(k["CustomerId"], Store.Str(card["CustomerId"])))) other["IsDefault"] = false;
                card["IsDefault"] = true;
                return card;
            });
            Delete("payment", "customercard/forCustomer/{id}", c =>
            {
                var card = Own(c, "CustomerCards", "CustomerCardId");
                c.Store["CustomerCards"].Remove(card);
                var next = c.Store.All("CustomerCards").FirstOrDefault(k => Store.Same(k["CustomerId"], Store.Str(card["CustomerId"])));
                if (Store.Bool(card["IsDefault"]) && next != null) next["IsDefault"] = true;
                return null;
            });

            // invoice data
            Get("payment", "customerInvoiceData/forCustomer", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                return c.List(c.Store.All("CustomerInvoiceDatas").Where(k => Store.Same(k["CustomerId"], customerId)));
            });
            Post("payment", "customerInvoiceData/forCustomer", c =>
            {
                var data = InvoiceData(c, Store.Obj());
                var id = Id(Store.Str(c.Body["CustomerInvoiceDataId"]));
                if (id == null || id == Guid.Empty.ToString() || c.Store.Find("CustomerInvoiceDatas", "CustomerInvoiceDataId", id) != null) id = Guid.NewGuid().ToString();
                data["CustomerInvoiceDataId"] = id;
                data["CustomerId"] = Store.Str(c.Customer["CustomerId"]);
                c.Store["CustomerInvoiceDatas"].Add(data);
                return data;
            });
            Put("payment", "customerInvoiceData/forCustomer/{id}", c => InvoiceData(c, Own(c, "CustomerInvoiceDatas", "CustomerInvoiceDataId")));
            Delete("payment", "customerInvoiceData/forCustomer/{id}", c =>
            {
                c.Store["CustomerInvoiceDatas"].Remove(Own(c, "CustomerInvoiceDatas", "CustomerInvoiceDataId"));
                return null;
            });
            Get("payment", "checkVat", c =>
            {
                var country = c.Required("countryCode").Trim().ToUpperInvariant();
                var vat = Regex.Replace(c.Required("vat"), @"\s", "").ToUpperInvariant();
                if (vat.StartsWith(country)) vat = vat[country.Length..];
                var company = c.Store.All("Companies").FirstOrDefault(k => Store.Same(k["CountryCode"], country) && Store.Same(k["VatNumber"], vat));
                return new JsonObject
                {
                    ["CountryCode"] = country, ["VatNumber"] = vat, ["RequestDate"] = Store.Date(c.Now),
                    ["Valid"] = VatFormat(country, vat) && company != null, ["Name"] = Store.Str(company?["Name"]), ["Address"] = Store.Str(company?["Address"]),
                };
            });
        }

        public static bool Joined(JsonObject transaction, string customerId) =>
            (transaction["_Joined"] as JsonArray)?.Any(j => Store.Same(j, customerId)) == true;

        static List<JsonObject> Items(JsonObject transaction) => (transaction["Items"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();

        static List<JsonObject> Shares(JsonObject transaction) => (transaction["CustomerTransactions"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();

        static IEnumerable<JsonObject> Own(JsonObject bill, string customerId) =>
            Items(bill).Where(i => Store.Same(i["CustomerId"], customerId) && Store.Dec(i["ItemStatus"]) == 0);

        static decimal Amount(JsonObject item) => Store.Dec(item["Price"]) * Math.Max(1, Store.Dec(item["Quantity"]));

        static string Snapshot(IEnumerable<JsonObject> items) => string.Join(";", items.Select(i => $"{Store.Str(i["ItemId"])}={Amount(i)}").OrderBy(s => s));

        static JsonObject OpenShare(JsonObject transaction, string customerId) =>
            Shares(transaction).LastOrDefault(s => Store.Same(s["CustomerId"], customerId) && !Store.Bool(s["Completed"]));

        static string Id(string value) => Guid.TryParse(value, out var id) ? id.ToString() : null;

        /// <summary>A transaction the caller joined or owns; <paramref name="open"/> refuses paid ones.</summary>
        static JsonObject Transaction(Call c, string id, bool open)
        {
            var transaction = c.Store.Find("Transactions", "TransactionId", id);
            if (transaction == null || !Joined(transaction, Store.Str(c.Customer["CustomerId"])))
            {
                throw new ApiException(404, "Transaction not found");
            }
            if (open && Store.Dec(transaction["TransactionStatus"]) == 1)
            {
                throw new ApiException(409, "This bill is closed", BillClosed);
            }
            return transaction;
        }

        /// <summary>An open table bill; <paramref name="joined"/> also asks that the caller joined it.</summary>
        static JsonObject Bill(Call c, string id, bool joined = true)
        {
            var bill = c.Store.Find("Transactions", "TransactionId", id);
            if (bill == null || Store.Dec(bill["TransactionType"]) != 0 || Store.Dec(bill["TransactionStatus"]) == 1)
            {
                throw new ApiException(409, "This bill is closed", BillClosed);
            }
            if (joined && !Joined(bill, Store.Str(c.Customer["CustomerId"])))
            {
                throw new ApiException(403, "Join the bill first");
            }
            return bill;
        }

        static JsonObject Order(Call c, string id, bool unpaid = true)
        {
            var order = Transaction(c, id, unpaid);
            return Store.Dec(order["TransactionType"]) == 1 ? order : throw new ApiException(404, "Take-away order not found");
        }

        static JsonObject Own(Call c, string collection, string idField)
        {
            var found = c.Store.Find(collection, idField, c.Route("id"));
            return found != null && Store.Same(found["CustomerId"], Store.Str(c.Customer["CustomerId"])) ? found : throw new ApiException(404, "Not found");
        }

        static JsonObject Lock(Call c, bool locked)
        {
            var bill = Bill(c, c.Route("id"));
            foreach (var item in Own(bill, Store.Str(c.Customer["CustomerId"]))) item["Locked"] = locked;
            // locking comes before checkout: the others hear of it once checkout has made the share
            if (!locked) c.Notify(bill, "ItemListChanged", new JsonObject { ["TransactionId"] = Store.Str(bill["TransactionId"]) });
            return bill;
        }

        /// <summary>The loyalty discount the caller can use on an amount: his wallet, up to the amount.</summary>
        static JsonObject Discount(Call c, JsonObject transaction, decimal amount)
        {
            var discount = Math.Min(amount, Store.Dec(Loyalty(c, Store.Str(transaction["BrandId"]))["Wallet"]));
            return new JsonObject { ["DiscountLoyalty"] = discount, ["HaveDiscountLoyalty"] = discount > 0 };
        }

        /// <summary>Creates or refreshes the caller's share of a transaction from the items he pays.</summary>
        static void Checkout(Call c, JsonObject transaction, List<JsonObject> items, bool applyDiscount, bool invoice)
        {
            var customer = c.Customer;
            var customerId = Store.Str(customer["CustomerId"]);
            var share = OpenShare(transaction, customerId);
            if (share == null)
            {
                share = new JsonObject(Store.Ci)
                {
                    ["CustomerTransactionId"] = Guid.NewGuid().ToString(), ["CustomerId"] = customerId, ["BrandId"] = Store.Str(transaction["BrandId"]),
                    ["TransactionId"] = Store.Str(transaction["TransactionId"]), ["ExternalId"] = $"{Store.Str(transaction["ExternalId"])}-{Shares(transaction).Count + 1}",
                    ["Created"] = Store.Date(c.Now),
                };
                ((JsonArray)transaction["CustomerTransactions"]).Add(share);
            }
            var total = items.Sum(Amount);
            var discount = applyDiscount ? Store.Dec(Discount(c, transaction, total)["DiscountLoyalty"]) : 0;
            share["FullName"] = $"{Store.Str(customer["FirstName"])} {Store.Str(customer["LastName"])}".Trim();
            share["Email"] = Store.Str(customer["Email"]);
            share["Total"] = total;
            share["DiscountLoyalty"] = discount;
            share["GrandTotal"] = total - discount;
            share["Invoice"] = invoice;
            share["InvoiceUrl"] = null;
            share["Completed"] = false;
            share["CustomerTransactionStatus"] = 0;
            share["_Items"] = Snapshot(items);
            foreach (var item in items) item["CustomerTransactionId"] = Store.Str(share["CustomerTransactionId"]);
            if (Store.Dec(transaction["TransactionType"]) == 1)
            {
                transaction["DiscountLoyalty"] = discount;
                transaction["GrandTotal"] = total - discount;
            }
        }

        static object RegisterPayment(Call c)
        {
            var attempt = c.Store.Find("CardTransactions", "CardTransactionId", c.Route("cardTransactionId"));
            if (attempt == null || !Store.Same(attempt["TransactionId"], c.Route("id")))
            {
                throw new ApiException(404, "Payment attempt not found");
            }
            Transaction(c, c.Route("id"), !Store.Same(attempt["Status"], "Paid"));
            if (Store.Dec(attempt["Amount"]) != 0)
            {
                throw new ApiException(409, "Only a zero amount is registered without the card gateway");
            }
            if (!Store.Same(attempt["Status"], "Paid")) MarkPaid(c, attempt, Store.Str(c.Body?["CodAuth"]));
            return null;
        }

        static JsonObject Attempt(Call c, string codTrans)
        {
            Guid id;
            try
            {
                id = codTrans?.Length == 22 ? new Guid(Convert.FromBase64String(codTrans.Replace('-', '+').Replace('_', '/') + "==")) : Guid.Parse(codTrans ?? "");
            }
            catch (FormatException)
            {
                return null;
            }
            return c.Store.Find("CardTransactions", "CardTransactionId", id);
        }

        /// <summary>The payment went through: the share completed and paid, its items paid, the bill or order updated, loyalty moved.</summary>
        static void MarkPaid(Call c, JsonObject attempt, string authorization)
        {
            var transaction = c.Store.Find("Transactions", "TransactionId", Store.Str(attempt["TransactionId"]));
            var share = Shares(transaction).First(s => Store.Same(s["CustomerTransactionId"], Store.Str(attempt["CustomerTransactionId"])));
            attempt["Status"] = "Paid";
            attempt["CodAuth"] = authorization;
            share["Completed"] = true;
            share["CustomerTransactionStatus"] = 1;
            share["Updated"] = Store.Date(c.Now);
            foreach (var item in Items(transaction).Where(i => Store.Same(i["CustomerTransactionId"], Store.Str(share["CustomerTransactionId"]))))
            {
                item["ItemStatus"] = 1;
                item["Locked"] = false;
            }
            var paidInFull = Items(transaction).All(i => Store.Dec(i["ItemStatus"]) == 1);
            transaction["TransactionStatus"] = paidInFull ? 1 : 2;
            var customer = c.Store.Find("Customers", "CustomerId", Store.Str(share["CustomerId"]));
            var loyalty = c.Store.All("Loyalties").FirstOrDefault(l => Store.Same(l["CustomerId"], Store.Str(share["CustomerId"])) && Store.Same(l["BrandId"], Store.Str(transaction["BrandId"])));
            if (loyalty != null)
            {
                var brand = c.Store.Find("Brands", "BrandId", Store.Str(loyalty["BrandId"]));
                var used = Store.Dec(share["DiscountLoyalty"]);
                var pointValue = Store.Dec(brand?["PointValue"]);
                loyalty["Wallet"] = Store.Dec(loyalty["Wallet"]) - used;
                if (pointValue > 0) loyalty["Score"] = Math.Max(0, (int)Store.Dec(loyalty["Score"]) - (int)Math.Ceiling(used / pointValue));
                Credit(c, loyalty, (int)(Store.Dec(share["GrandTotal"]) * PointsPerEuro), Store.Dec(share["GrandTotal"]));
            }
            if (Store.Bool(share["Invoice"]))
            {
                var data = c.Store.Find("CustomerInvoiceDatas", "CustomerInvoiceDataId", Store.Str(attempt["CustomerInvoiceDataId"]));
                var invoice = $"Invoice {Store.Str(share["ExternalId"])} for {Store.Str(data?["BusinessName"]) ?? Store.Str(share["FullName"])}: {Store.Dec(share["GrandTotal"]):0.00} EUR";
                // the invoice is a document the document service serves; the share links it
                var file = new JsonObject(Store.Ci)
                {
                    ["FileId"] = Guid.NewGuid().ToString(), ["Name"] = $"invoice-{Store.Str(share["ExternalId"])}.txt", ["ContentType"] = "text/plain",
                    ["_Data"] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(invoice)),
                };
                c.Store["Files"].Add(file);
                share["InvoiceUrl"] = $"{c.BaseUrl}/document/api/v1/file/get?fileId={Store.Str(file["FileId"])}";
                c.Server.Mail(Store.Str(data?["Pec"]) ?? Store.Str(data?["Email"]) ?? Store.Str(customer?["Email"]), invoice, Store.Str(share["InvoiceUrl"]));
            }
            c.Notify(transaction, "TransacionPaid", new JsonObject
            {
                ["TransactionId"] = Store.Str(transaction["TransactionId"]), ["CustomerId"] = Store.Str(share["CustomerId"]), ["PaidInFull"] = paidInFull,
            });
        }

        /// <summary>A line is its article's ExternalId with the set of its options' ExternalIds.</summary>
        static string LineKey(string externalId, JsonNode details) =>
            externalId + "|" + string.Join(",", (details as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(d => Store.Str(d["ExternalId"])).OrderBy(e => e, StringComparer.Ordinal));

        static void AddLine(Call c, JsonObject order, JsonObject line, int quantity)
        {
            if (quantity < 1)
            {
                throw new ApiException(400, "Quantity must be at least 1");
            }
            var externalId = Store.Str(line["ItemId"]);
            var article = c.Store.All("Groups").SelectMany(g => (g["Articles"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                .FirstOrDefault(a => Store.Same(a["ExternalId"], externalId) && Store.Bool(a["Enabled"]));
            var price = article == null ? null : c.Store.All("ArticleStores").FirstOrDefault(p => Store.Same(p["ArticleId"], Store.Str(article["ArticleId"])) && Store.Same(p["StoreId"], Store.Str(order["StoreId"])));
            if (price == null)
            {
                throw new ApiException(404, $"Article {externalId} is not sold here");
            }
            var key = LineKey(externalId, line["ItemDetails"]);
            var item = Items(order).FirstOrDefault(i => LineKey(Store.Str(i["ExternalId"]), i["ItemDetails"]) == key);
            if (item == null)
            {
                var itemId = Guid.NewGuid().ToString();
                item = new JsonObject(Store.Ci)
                {
                    ["ItemId"] = itemId, ["TransactionId"] = Store.Str(order["TransactionId"]), ["ExternalId"] = externalId,
                    ["CustomerId"] = Store.Str(c.Customer["CustomerId"]), ["Description"] = Store.Str(line["Description"]) ?? Store.Str(article["Name"]),
                    ["Locked"] = false, ["Price"] = Store.Dec(price["Price"]), ["ItemStatus"] = 0, ["Quantity"] = 0, ["Order"] = Items(order).Count + 1,
                    ["ItemDetails"] = new JsonArray((line["ItemDetails"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(d =>
                    {
                        var detail = (JsonObject)Out(d);
                        detail["ItemDetailId"] = Guid.NewGuid().ToString();
                        detail["ItemId"] = itemId;
                        return (JsonNode)detail;
                    }).ToArray()),
                };
                ((JsonArray)order["Items"]).Add(item);
            }
            item["Quantity"] = (int)Store.Dec(item["Quantity"]) + quantity;
            Reprice(order);
        }

        /// <summary>A changed cart drops its unpaid checkout: totals are the lines' again.</summary>
        static void Reprice(JsonObject order)
        {
            foreach (var share in Shares(order).Where(s => Store.Dec(s["CustomerTransactionStatus"]) != 1)) ((JsonArray)order["CustomerTransactions"]).Remove(share);
            var total = Items(order).Sum(Amount);
            order["Total"] = total;
            order["DiscountLoyalty"] = 0m;
            order["GrandTotal"] = total;
        }

        static JsonObject InvoiceData(Call c, JsonObject data)
        {
            var body = c.Body as JsonObject ?? throw new ApiException(400, "Invoice data is required");
            if (string.IsNullOrWhiteSpace(Store.Str(body["Vat"])) && string.IsNullOrWhiteSpace(Store.Str(body["FiscalCode"])))
            {
                throw new ApiException(400, "A VAT number or a tax code is required");
            }
            foreach (var field in new[] { "BusinessName", "Vat", "FiscalCode", "FirstName", "LastName", "Address", "ZipCode", "City", "ProvinceCode", "Email", "Phone", "Pec", "Sdi", "IsVatSameFiscalCode" })
                data[field] = body[field]?.DeepClone();
            return data;
        }

        /// <summary>The VAT number's format: Italian numbers are 11 digits with the Luhn check digit, others 8 to 12 letters or digits.</summary>
        static bool VatFormat(string country, string vat)
        {
            if (country != "IT") return Regex.IsMatch(vat, "^[0-9A-Z]{8,12}$");
            if (!Regex.IsMatch(vat, "^[0-9]{11}$")) return false;
            var sum = 0;
            for (var i = 0; i < 10; i++)
            {
                var d = vat[i] - '0';
                if (i % 2 == 1) d = d * 2 > 9 ? d * 2 - 9 : d * 2;
                sum += d;
            }
            return (10 - sum % 10) % 10 == vat[10] - '0';
        }
    }
}
