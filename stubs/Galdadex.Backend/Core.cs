// Stand-in for the chain's servers: the core service's calls (customer and sign-up, stores and
// their slots, contents, catalog, allergens, culinary preferences, reservations, surveys) and the
// confirmation link of the mails it sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Galdadex.Backend
{
    public static partial class Api
    {
        public const int PinSeconds = 3600;
        static readonly string[] ProfileFields = { "FirstName", "LastName", "BornDate", "Sex", "Phone", "Address", "CivicNumber", "City", "ZipCode", "ProvinceCode", "Profession", "Note" };
        static readonly string[] Consents = { "ConsentAdvertising", "ConsentProgram", "ConsentTreatment" };

        static void MapCore(WebApplication app, Server server, Action<string, string, Func<Call, object>> Get, Action<string, string, Func<Call, object>> Post, Action<string, string, Func<Call, object>> Put)
        {
            // the link of the sign-up and password mails
            app.MapGet("/core/confirm/{token}", (string token) =>
            {
                lock (server.Store.Lock)
                {
                    var pending = server.Store.Find("PendingMails", "Token", token);
                    if (pending == null || Store.ParseDate(Store.Str(pending["Expires"])) < DateTime.Now)
                        return Results.Text("This link is no longer valid.", statusCode: 410);
                    pending["Confirmed"] = true;
                    return Results.Text($"Address {Store.Str(pending["Email"])} confirmed: go back to the app.");
                }
            });

            // customer
            Get("core", "customer/forCustomer", c => c.Customer);
            Put("core", "customer/forCustomer/{brandId}", c =>
            {
                var customer = c.Customer;
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Customer is required");
                Profile(customer, body);
                var link = CustomerBrand(c, customer, c.Route("brandId"));
                foreach (var field in Consents.Where(f => body.ContainsKey(f)))
                    link[field] = Store.Bool(body[field]);
                return null;
            });
            Post("core", "customer/deleteAccount", c =>
            {
                var customer = c.Customer;
                var brands = customer["CustomerBrands"] as JsonArray;
                foreach (var link in brands.OfType<JsonObject>().Where(b => Store.Same(b["BrandId"], c.Required("brandId"))).ToList()) brands.Remove(link);
                if (brands.Count == 0)
                {
                    c.Store["Customers"].Remove(customer);
                    foreach (var l in c.Store.All("Loyalties").Where(l => Store.Same(l["CustomerId"], Store.Str(customer["CustomerId"]))).ToList())
                        c.Store["Loyalties"].Remove(l);
                }
                return null;
            });
            Post("core", "customer/preregister/{brandId}", c =>
            {
                var email = Email(c.Required("email"));
                if (c.Store.Find("Customers", "Email", email) != null)
                {
                    throw new ApiException(409, "This e-mail is already registered");
                }
                SendPin(c, "register", email, "Confirm your e-mail to sign up");
                return null;
            });
            Post("core", "customer/checkPin/{brandId}", c =>
            {
                var pending = Pending(c, null, c.Required("email"));
                return Value(pending != null && Store.Bool(pending["Confirmed"]));
            });
            Post("core", "customer/register/{brandId}", c =>
            {
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Registration data is required");
                var email = Email(Store.Str(body["Email"]));
                var pending = Pending(c, "register", email);
                if (pending == null || !Store.Bool(pending["Confirmed"]))
                {
                    throw new ApiException(409, "The e-mail has not been confirmed");
                }
                if (string.IsNullOrEmpty(Store.Str(body["Password"])))
                {
                    throw new ApiException(400, "Password is required");
                }
                var customerId = Guid.NewGuid().ToString();
                var customer = new JsonObject(Store.Ci)
                {
                    ["CustomerId"] = customerId, ["UserId"] = Guid.NewGuid(), ["Enabled"] = true, ["Email"] = email,
                    ["CardCode"] = "29" + RandomNumberGenerator.GetInt32(100000000, 999999999) + "0", ["RegistrationFlow"] = "0",
                    ["CustomerBrands"] = new JsonArray(), ["CustomerAllergens"] = new JsonArray(), ["CustomerCulinaryPreferences"] = new JsonArray(),
                    ["_PasswordHash"] = Auth.Hash(Store.Str(body["Password"]), customerId),
                };
                Profile(customer, body);
                var link = CustomerBrand(c, customer, c.Route("brandId"));
                foreach (var field in Consents) link[field] = Store.Bool(body[field]);
                c.Store["Customers"].Add(customer);
                c.Store["PendingMails"].Remove(pending);
                c.Server.Mail(email, "Welcome: your account is ready", null);
                return null;
            });
            Post("core", "customer/getPin", c =>
            {
                var email = c.Required("email");
                NotFound(c.Store.Find("Customers", "Email", email), "Customer");
                SendReset(c, email);
                return null;
            });
            Put("core", "customer/resetPassword/{brandId}", c =>
            {
                var email = c.Required("email");
                var pending = Pending(c, "reset", email);
                var customer = c.Store.Find("Customers", "Email", email);
                if (pending == null || !Store.Bool(pending["Confirmed"]) || customer == null)
                {
                    throw new ApiException(409, "The e-mail has not been confirmed");
                }
                SetPassword(customer, c.Required("newPassword"));
                c.Store["PendingMails"].Remove(pending);
                return null;
            });
            Put("core", "customer/changePassword", c =>
            {
                var customer = c.Customer;
                if (Store.Str(customer["_PasswordHash"]) != Auth.Hash(c.Q("oldPassword") ?? "", Store.Str(customer["CustomerId"])))
                {
                    throw new ApiException(400, "The old password is wrong");
                }
                SetPassword(customer, c.Required("newPassword"));
                return null;
            });
            Put("core", "customer/changeEmail/{brandId}", c =>
            {
                var customer = c.Customer;
                var email = Email(c.Required("newEmail"));
                var pending = Pending(c, "register", email);
                if (pending == null || !Store.Same(pending["Pin"], c.Q("pin")))
                {
                    throw new ApiException(409, "Wrong PIN");
                }
                customer["Email"] = email;
                c.Store["PendingMails"].Remove(pending);
                return null;
            });
            Get("core", "customer/checkServices/{brandId}", c =>
            {
                var customer = c.Customer;
                CustomerBrand(c, customer, c.Route("brandId"));
                Loyalty(c, c.Route("brandId"));
                customer["CouponingCustomerId"] ??= "CPN-" + Store.Str(customer["CustomerId"])[..8];
                // the Wond (take-away) account is aligned: RegistrationFlow bit 0, which the app reads as HaveWond
                customer["RegistrationFlow"] = ((int.TryParse(Store.Str(customer["RegistrationFlow"]), out var flow) ? flow : 0) | 1).ToString();
                return customer;
            });
            Post("core", "customer/askSupport", c =>
            {
                var customer = c.Customer;
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Request is required");
                var images = (body["ImageList"] as JsonArray)?.Count ?? 0;
                var brand = c.Store.All("Brands").FirstOrDefault();
                c.Server.Mail(Store.Str(brand?["SupportEmail"]), $"Support from {Store.Str(customer["Email"])}: {Store.Str(body["Subject"])} - {Store.Str(body["Message"])}"
                    + (Store.Bool(body["CallMe"]) ? $" (call back on {Store.Str(customer["Phone"])})" : "") + $", {images} image(s)", null);
                return null;
            });

            // stores
            Get("core", "store", c => c.List(c.Store.All("Stores")));
            Get("core", "store/{id:guid}", c => NotFound(c.Store.Find("Stores", "StoreId", c.Route("id")), "Store"));
            Get("core", "store/timeslots", c =>
            {
                var store = NotFound(c.Store.Find("Stores", "StoreId", c.Required("storeId")), "Store");
                var date = Store.ParseDate(c.Required("bookingDate"));
                var slots = Store.Bool(store["EnableTakeAway"]) ? TimeSlots(c, store, date.Date).Where(s => date.Date > c.Now.Date || s.To > c.Now.TimeOfDay) : Enumerable.Empty<(TimeSpan From, TimeSpan To, decimal Slots, decimal Used)>();
                return new JsonObject
                {
                    ["Value"] = new JsonObject
                    {
                        ["Result"] = "OK",
                        ["TimeslotList"] = new JsonArray(slots.Select(s => (JsonNode)new JsonObject
                        {
                            ["FromTime"] = s.From.ToString(@"hh\:mm\:ss"), ["ToTime"] = s.To.ToString(@"hh\:mm\:ss"), ["Slots"] = s.Slots, ["UsedSlots"] = s.Used,
                        }).ToArray()),
                    }
                };
            });
            Get("core", "storeService/hasServices", c =>
            {
                var store = NotFound(c.Store.Find("Stores", "StoreId", c.Required("storeId")), "Store");
                var date = Store.ParseDate(c.Required("date"));
                return Value(Store.Bool(store["EnableTakeAway"]) && !string.IsNullOrEmpty(Store.Str(store["WondShopIdToAlign"]))
                    && TimeSlots(c, store, date.Date).Any(s => s.To > date.TimeOfDay && s.Used < s.Slots));
            });
            Get("core", "storeService/getAffluence", c =>
            {
                var store = NotFound(c.Store.Find("Stores", "StoreId", c.Required("storeId")), "Store");
                var date = Store.ParseDate(c.Required("date")).Date;
                var services = (store["_StoreServices"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
                var open = Store.Bool(store["EnableReservations"]) && date >= c.Now.Date && date <= c.Now.Date.AddDays((int)Store.Dec(store["MaxReservationDaysViaApp"]));
                return new JsonObject
                {
                    ["StoreServices"] = new JsonArray(services.Select(s => (JsonNode)new JsonObject { ["StoreServiceId"] = Store.Str(s["StoreServiceId"]), ["MaxCustomer"] = s["MaxCustomer"]?.DeepClone() }).ToArray()),
                    ["Slots"] = new JsonArray((open ? services : new List<JsonObject>()).SelectMany(s => (s["Slots"] as JsonArray).OfType<JsonObject>().Select(slot =>
                    {
                        var from = TimeSpan.Parse(Store.Str(slot["FromTime"]));
                        // what the app may book: the free seats, at most the store's limit for the app, as creating checks
                        var free = date.Add(from) <= c.Now ? 0 : Math.Min(Availability(c, s, date.Add(from)), (int)Store.Dec(store["MaxSeatsNumberViaApp"]));
                        return (JsonNode)new JsonObject
                        {
                            ["FromTime"] = Store.Str(slot["FromTime"]), ["ToTime"] = Store.Str(slot["ToTime"]), ["StoreServiceId"] = Store.Str(s["StoreServiceId"]),
                            ["Availability"] = free, ["MaxCustomer"] = s["MaxCustomer"]?.DeepClone(),
                        };
                    })).ToArray()),
                };
            });

            // contents
            Get("core", "content", c => c.List(c.Store.All("Contents")));
            Get("core", "content/newsAndEvents", c => c.List(c.Store.All("Contents").Where(x => Store.Dec(x["ContentType"]) <= 1)));
            Get("core", "content/promotions", c => c.List(c.Store.All("Contents").Where(x => Store.Dec(x["ContentType"]) == 2)));

            // catalog: the groups with the articles the store sells, at its prices
            Get("core", "group/forCustomer", c =>
            {
                var storeId = c.Required("storeId");
                var prices = c.Store.All("ArticleStores").Where(p => Store.Same(p["StoreId"], storeId)).ToDictionary(p => Store.Str(p["ArticleId"]).ToLowerInvariant(), p => Store.Dec(p["Price"]));
                var groups = c.Store.All("Groups").Where(g => Store.Bool(g["Enabled"])).Select(g =>
                {
                    var copy = (JsonObject)Out(g);
                    var articles = new JsonArray();
                    foreach (var article in (copy["Articles"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>())
                    {
                        if (!Store.Bool(article["Enabled"]) || !prices.TryGetValue(Store.Str(article["ArticleId"]).ToLowerInvariant(), out var price)) continue;
                        article.Parent.AsArray().Remove(article);
                        article["Price"] = price;
                        // each option line with its type and each option with its article (name, ExternalId, price here)
                        foreach (var line in (article["ArticleLines"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                        {
                            line["ArticleLineType"] = Out(c.Store.Find("ArticleLineTypes", "ArticleLineTypeId", Store.Str(line["ArticleLineTypeId"])));
                            foreach (var option in (line["ArticleLineItems"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                            {
                                var optionArticle = c.Store.All("Groups").SelectMany(x => (x["Articles"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                                    .FirstOrDefault(a => Store.Same(a["ArticleId"], Store.Str(option["ArticleId"])));
                                option["Article"] = optionArticle == null ? null : Out(optionArticle);
                                if (optionArticle != null) option["Article"]["Price"] = prices.GetValueOrDefault(Store.Str(option["ArticleId"]).ToLowerInvariant());
                            }
                        }
                        articles.Add(article);
                    }
                    copy["Articles"] = articles;
                    return copy;
                }).ToList();
                // a group with articles here, or a main group with such a sub-group
                return c.List(groups.Where(g => g["Articles"].AsArray().Count > 0
                    || groups.Any(s => Store.Same(s["ParentGroupId"], Store.Str(g["GroupId"])) && s["Articles"].AsArray().Count > 0)), "storeId");
            });
            Get("core", "articleStore", c => c.List(c.Store.All("ArticleStores")));
            Get("core", "articleAttribute", c => c.List(c.Store.All("ArticleAttributes")));
            Get("core", "allergen", c => c.List(c.Store.All("Allergens")));
            Get("core", "culinaryPreference", c => c.List(c.Store.All("CulinaryPreferences")));
            Post("core", "customerAllergen/forCustomer", c => Choose(c, "Allergens", "AllergenId", "CustomerAllergens"));
            Post("core", "customerCulinaryPreference/forCustomer", c => Choose(c, "CulinaryPreferences", "CulinaryPreferenceId", "CustomerCulinaryPreferences"));
            Get("core", "survey", c => c.List(c.Store.All("Surveys")));

            // reservations
            Get("core", "reservation/forCustomer", c =>
            {
                var customerId = Store.Str(c.Customer["CustomerId"]);
                return c.List(c.Store.All("Reservations").Where(r => Store.Same(r["CustomerId"], customerId)).Select(r =>
                {
                    var copy = (JsonObject)Out(r);
                    copy["Store"] = Out(c.Store.Find("Stores", "StoreId", Store.Str(r["StoreId"])));
                    return copy;
                }));
            });
            Post("core", "reservation/forCustomer", c =>
            {
                var customer = c.Customer;
                var body = c.Body as JsonObject ?? throw new ApiException(400, "Reservation is required");
                var store = NotFound(c.Store.Find("Stores", "StoreId", Store.Str(body["StoreId"])), "Store");
                var service = (store["_StoreServices"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(s => Store.Same(s["StoreServiceId"], Store.Str(body["StoreServiceId"])));
                if (!Store.Bool(store["EnableReservations"]) || service == null)
                {
                    throw new ApiException(409, "The store takes no reservations for this service");
                }
                var date = Store.ParseDate(Store.Str(body["ReservationDate"]) ?? throw new ApiException(400, "ReservationDate is required"));
                var seats = (int)Store.Dec(body["SeatsNumber"]);
                if (date <= c.Now || date.Date > c.Now.Date.AddDays((int)Store.Dec(store["MaxReservationDaysViaApp"]))
                    || !(service["Slots"] as JsonArray).OfType<JsonObject>().Any(s => TimeSpan.Parse(Store.Str(s["FromTime"])) == date.TimeOfDay))
                {
                    throw new ApiException(409, "This time cannot be booked");
                }
                if (seats < 1 || seats > Store.Dec(store["MaxSeatsNumberViaApp"]) || seats > Availability(c, service, date))
                {
                    throw new ApiException(409, "Not enough seats at this time");
                }
                var reservationId = body["ReservationId"] != null && Guid.TryParse(Store.Str(body["ReservationId"]), out var id) && id != Guid.Empty ? id : Guid.NewGuid();
                if (c.Store.Find("Reservations", "ReservationId", reservationId) != null)
                {
                    throw new ApiException(409, "Reservation already exists");
                }
                var reservation = new JsonObject(Store.Ci)
                {
                    ["ReservationId"] = reservationId, ["StoreId"] = Store.Str(store["StoreId"]), ["StoreServiceId"] = Store.Str(service["StoreServiceId"]),
                    ["CustomerId"] = Store.Str(customer["CustomerId"]), ["CustomerName"] = $"{Store.Str(customer["FirstName"])} {Store.Str(customer["LastName"])}".Trim(),
                    ["CustomerCity"] = Store.Str(customer["City"]), ["CustomerPhone"] = Store.Str(customer["Phone"]), ["CustomerEmail"] = Store.Str(customer["Email"]),
                    ["ReservationDate"] = Store.Date(date), ["SeatsNumber"] = seats, ["Status"] = 0, ["Note"] = Store.Str(body["Note"]), ["Created"] = Store.Date(c.Now),
                };
                c.Store["Reservations"].Add(reservation);
                return reservation;
            });
            Put("core", "reservation/cancelForCustomer/{id}", c =>
            {
                var reservation = c.Store.All("Reservations").FirstOrDefault(r => Store.Same(r["ReservationId"], c.Route("id")) && Store.Same(r["CustomerId"], Store.Str(c.Customer["CustomerId"])));
                NotFound(reservation, "Reservation");
                var status = (int)Store.Dec(reservation["Status"]);
                if (status > 1 || Store.ParseDate(Store.Str(reservation["ReservationDate"])) <= c.Now)
                {
                    throw new ApiException(409, "This reservation can no longer be cancelled");
                }
                reservation["Status"] = 5;
                reservation["Updated"] = Store.Date(c.Now);
                return reservation;
            });
        }

        static string Email(string email) =>
            email != null && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? email.Trim() : throw new ApiException(400, "Invalid e-mail address");

        static JsonObject Pending(Call c, string kind, string email) =>
            c.Store.All("PendingMails").LastOrDefault(p => (kind == null || Store.Same(p["Kind"], kind)) && Store.Same(p["Email"], email?.Trim())
                && Store.ParseDate(Store.Str(p["Expires"])) > c.Now);

        /// <summary>Mails a PIN and a link; opening the link confirms the address.</summary>
        static void SendPin(Call c, string kind, string email, string subject)
        {
            var pendings = c.Store["PendingMails"];
            foreach (var old in pendings.OfType<JsonObject>().Where(p => Store.Same(p["Kind"], kind) && Store.Same(p["Email"], email)).ToList()) pendings.Remove(old);
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            var pin = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            pendings.Add(new JsonObject(Store.Ci)
            {
                ["Kind"] = kind, ["Email"] = email, ["Token"] = token, ["Pin"] = pin, ["Confirmed"] = false, ["Expires"] = Store.Date(c.Now.AddSeconds(PinSeconds)),
            });
            c.Server.Mail(email, $"{subject} (PIN {pin})", $"{c.BaseUrl}/core/confirm/{token}");
        }

        /// <summary>The password reset mail: getPin's, and the auth service's when it refuses a login for too many wrong passwords or an expired one.</summary>
        internal static void SendReset(Call c, string email) => SendPin(c, "reset", email, "Confirm your e-mail to choose a new password");

        /// <summary>Copies the profile fields sent; a birth date keeps its wall-clock day (the app sends local time with a Z).</summary>
        static void Profile(JsonObject customer, JsonObject body)
        {
            foreach (var field in ProfileFields.Concat(Consents).Where(f => body.ContainsKey(f)))
                customer[field] = body[field]?.DeepClone();
            if (body["BornDate"] != null) customer["BornDate"] = Store.Date(Store.ParseDate(Store.Str(body["BornDate"])));
        }

        static void SetPassword(JsonObject customer, string password)
        {
            customer["_PasswordHash"] = Auth.Hash(password, Store.Str(customer["CustomerId"]));
            customer["_PasswordExpired"] = false;
            customer["_FailedLogins"] = 0;
        }

        static JsonObject CustomerBrand(Call c, JsonObject customer, string brandId)
        {
            NotFound(c.Store.Find("Brands", "BrandId", brandId), "Brand");
            if (customer["CustomerBrands"] is not JsonArray brands) customer["CustomerBrands"] = brands = new JsonArray();
            var link = brands.OfType<JsonObject>().FirstOrDefault(b => Store.Same(b["BrandId"], brandId));
            if (link == null)
            {
                link = new JsonObject(Store.Ci) { ["CustomerId"] = Store.Str(customer["CustomerId"]), ["BrandId"] = brandId };
                foreach (var field in Consents) link[field] = Store.Bool(customer[field]);
                brands.Add(link);
            }
            return link;
        }

        /// <summary>Replaces the caller's whole selection with the posted ids.</summary>
        static object Choose(Call c, string collection, string idField, string listField)
        {
            var customer = c.Customer;
            var ids = (c.Body as JsonArray ?? new JsonArray()).Select(Store.Str).ToList();
            if (ids.Any(id => c.Store.Find(collection, idField, id) == null))
            {
                throw new ApiException(400, $"Unknown {idField}");
            }
            customer[listField] = new JsonArray(ids.Distinct(StringComparer.OrdinalIgnoreCase).Select(id => (JsonNode)new JsonObject(Store.Ci)
            {
                ["CustomerId"] = Store.Str(customer["CustomerId"]), [idField] = id,
            }).ToArray());
            return null;
        }

        /// <summary>Free seats of a store service at a time: its capacity less the live reservations.</summary>
        static int Availability(Call c, JsonObject service, DateTime at)
        {
            var taken = c.Store.All("Reservations").Where(r => Store.Same(r["StoreServiceId"], Store.Str(service["StoreServiceId"]))
                && Store.ParseDate(Store.Str(r["ReservationDate"])) == at && Store.Dec(r["Status"]) is 0 or 1 or 3).Sum(r => Store.Dec(r["SeatsNumber"]));
            return Math.Max(0, (int)(Store.Dec(service["MaxCustomer"]) - taken));
        }

        /// <summary>A day's pickup slots of a store, each with the slot weight its take-away orders use.</summary>
        static IEnumerable<(TimeSpan From, TimeSpan To, decimal Slots, decimal Used)> TimeSlots(Call c, JsonObject store, DateTime day)
        {
            if (store["_TakeAwaySlots"] is not JsonObject plan) yield break;
            var step = TimeSpan.FromMinutes((double)Store.Dec(plan["Minutes"]));
            var end = TimeSpan.Parse(Store.Str(plan["ToTime"]));
            var weights = c.Store.All("Groups").SelectMany(g => (g["Articles"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                .GroupBy(a => Store.Str(a["ExternalId"])).ToDictionary(a => a.Key, a => a.First()["SlotWeight"] == null ? 1 : Store.Dec(a.First()["SlotWeight"]));
            var orders = c.Store.All("Transactions").Where(t => Store.Dec(t["TransactionType"]) == 1 && Store.Same(t["StoreId"], Store.Str(store["StoreId"]))).ToList();
            for (var from = TimeSpan.Parse(Store.Str(plan["FromTime"])); from + step <= end; from += step)
            {
                var start = day.Add(from);
                var used = orders.Where(t => Store.ParseDate(Store.Str(t["BookingDate"])) >= start && Store.ParseDate(Store.Str(t["BookingDate"])) < start + step)
                    .SelectMany(t => (t["Items"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    .Sum(i => Store.Dec(i["Quantity"]) * weights.GetValueOrDefault(Store.Str(i["ExternalId"]) ?? "", 1));
                yield return (from, from + step, Store.Dec(plan["Slots"]), used);
            }
        }
    }
}
