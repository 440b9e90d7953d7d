// Stand-in for the chain's servers (auth, config, core, document, loyalty, couponing, payment,
// notification): the in-memory data store they share, loaded from seed.json, with the wire rules
// of the real services' list calls (filters with Min/MinEq/Max/MaxEq/Empty/OrEmpty suffixes,
// sort=+A,-B, pageNumber/pageSize answered with the OTApi-Pagination header).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace Galdadex.Backend
{
    public class ApiException : Exception
    {
        public int Status { get; }
        public int? Code { get; }
        public string Description { get; }

        public ApiException(int status, string message, int? code = null, string description = null) : base(message)
        {
            Status = status;
            Code = code;
            Description = description;
        }
    }

    public class Store
    {
        public static readonly JsonNodeOptions Ci = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        public readonly object Lock = new object();
        public JsonObject Root { get; }

        public Store(string seedPath)
        {
            Root = JsonNode.Parse(File.ReadAllText(seedPath), Ci).AsObject();
        }

        /// <summary>A named collection of the seed, created empty when the seed has none.</summary>
        public JsonArray this[string name]
        {
            get
            {
                if (Root[name] is JsonArray array) return array;
                array = new JsonArray(Ci);
                Root[name] = array;
                return array;
            }
        }

        public IEnumerable<JsonObject> All(string name) => this[name].OfType<JsonObject>();

        public JsonObject Find(string name, string field, object value) =>
            All(name).FirstOrDefault(o => Same(o[field], value?.ToString()));

        public static JsonObject Obj() => new JsonObject(Ci);

        public static JsonNode Parse(string json) => string.IsNullOrWhiteSpace(json) ? null : JsonNode.Parse(json, Ci);

        public static string Str(JsonNode node) => node == null ? null
            : node.GetValueKind() == JsonValueKind.String
                ? (node is JsonValue v && v.TryGetValue<string>(out var text) ? text : JsonSerializer.Deserialize<string>(node.ToJsonString()))
            : node.GetValueKind() == JsonValueKind.True ? "True"
            : node.GetValueKind() == JsonValueKind.False ? "False"
            : node.ToJsonString();

        public static decimal Dec(JsonNode node) =>
            node == null ? 0 : decimal.Parse(Str(node), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);

        public static bool Bool(JsonNode node) => node != null && bool.TryParse(Str(node), out var b) && b;

        public static bool Same(JsonNode node, string value) =>
            node == null ? value == null : value != null && Compare(node, value) == 0;

        /// <summary>Wall-clock date and time as the services write them: no zone.</summary>
        public static string Date(DateTime value) => value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>Reads a date as its wall-clock digits; the app sends local time with a literal Z.</summary>
        public static DateTime ParseDate(string value) =>
            DateTime.SpecifyKind(DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind), DateTimeKind.Unspecified);

        /// <summary>Compares a stored value with a query value: numbers, booleans, dates and guids by value, text ignoring case.</summary>
        public static int Compare(JsonNode node, string value)
        {
            if (node == null) return value == null ? 0 : -1;
            if (value == null) return 1;
            var text = Str(node);
            switch (node.GetValueKind())
            {
                case JsonValueKind.Number:
                    if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var d)) return Dec(node).CompareTo(d);
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (bool.TryParse(value, out var b)) return Bool(node).CompareTo(b);
                    break;
                case JsonValueKind.String:
                    if (Guid.TryParse(text, out var g1) && Guid.TryParse(value, out var g2)) return g1.CompareTo(g2);
                    if (text.Length >= 10 && value.Length >= 10 && char.IsDigit(text[0]) && text[4] == '-' && value[4] == '-'
                        && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out _)
                        && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out _))
                        return ParseDate(text).CompareTo(ParseDate(value));
                    break;
            }
            return string.Compare(text, value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The query as the services read it: names ignoring case, a stray leading '?' dropped, first value only.</summary>
        public static Dictionary<string, string> Query(HttpRequest request)
        {
            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in request.Query)
            {
                query.TryAdd(pair.Key.TrimStart('?'), pair.Value.FirstOrDefault());
            }
            return query;
        }

        static readonly string[] Suffixes = { "OrEmpty", "Empty", "MinEq", "MaxEq", "Min", "Max" };
        static readonly HashSet<string> NotFilters = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "pageNumber", "pageSize", "distinct", "sort" };

        /// <summary>
        /// Filters, sorts and pages items by the query. Names the endpoint reads itself go in
        /// <paramref name="skip"/>; a name matching no field of the items is not a filter.
        /// </summary>
        public static List<JsonObject> List(IEnumerable<JsonObject> source, Dictionary<string, string> query, HttpResponse response, params string[] skip)
        {
            var items = source.ToList();
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in items.SelectMany(i => i.Select(p => p.Key))) fields.TryAdd(name, name);
            var conditions = new Dictionary<string, List<Func<JsonNode, bool>>>(StringComparer.OrdinalIgnoreCase);
            var orEmpty = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var (key, value) in query)
            {
                if (NotFilters.Contains(key) || skip.Contains(key, StringComparer.OrdinalIgnoreCase)) continue;
                var suffix = "";
                if (!fields.TryGetValue(key, out var field))
                {
                    suffix = Suffixes.FirstOrDefault(s => key.EndsWith(s, StringComparison.OrdinalIgnoreCase) && fields.ContainsKey(key[..^s.Length]));
                    if (suffix == null) continue;
                    field = fields[key[..^suffix.Length]];
                }
                if (suffix == "OrEmpty")
                {
                    if (bool.TryParse(value, out var or) && or) orEmpty.Add(field);
                    continue;
                }
                Func<JsonNode, bool> test = suffix switch
                {
                    "Empty" => n => (n == null) == (bool.TryParse(value, out var e) && e),
                    "Min" => n => n != null && Compare(n, value) > 0,
                    "MinEq" => n => n != null && Compare(n, value) >= 0,
                    "Max" => n => n != null && Compare(n, value) < 0,
                    "MaxEq" => n => n != null && Compare(n, value) <= 0,
                    _ => n => n != null && Compare(n, value) == 0,
                };
                if (!conditions.TryGetValue(field, out var list)) conditions[field] = list = new List<Func<JsonNode, bool>>();
                list.Add(test);
            }
            items = items.Where(item => conditions.All(c =>
            {
                var node = item[c.Key];
                return (orEmpty.Contains(c.Key) && node == null) || c.Value.All(t => t(node));
            })).ToList();

            if (query.TryGetValue("sort", out var sort) && !string.IsNullOrWhiteSpace(sort))
            {
                IOrderedEnumerable<JsonObject> ordered = null;
                foreach (var part in sort.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    var name = part.Trim();
                    var descending = name.StartsWith('-');
                    name = name.TrimStart('+', '-');
                    name = fields.TryGetValue(name, out var actual) ? actual : name;
                    var comparer = Comparer<JsonObject>.Create((a, b) => a[name] == null ? (b[name] == null ? 0 : -1) : Compare(a[name], Str(b[name])));
                    ordered = ordered == null
                        ? (descending ? items.OrderByDescending(i => i, comparer) : items.OrderBy(i => i, comparer))
                        : (descending ? ordered.ThenByDescending(i => i, comparer) : ordered.ThenBy(i => i, comparer));
                }
                items = ordered.ToList();
            }

            var total = items.Count;
            var page = query.TryGetValue("pageNumber", out var pn) && int.TryParse(pn, out var p) && p > 0 ? p : 1;
            var size = query.TryGetValue("pageSize", out var ps) && int.TryParse(ps, out var s) && s > 0 ? s : Math.Max(total, 1);
            var pages = (total + size - 1) / size;
            if (response != null)
            {
                response.Headers["OTApi-Pagination"] = JsonSerializer.Serialize(new
                {
                    TotalCount = total, PageSize = size, CurrentPage = page, TotalPages = pages,
                    HasNext = page < pages, HasPrevious = page > 1
                });
            }
            return items.Skip((page - 1) * size).Take(size).ToList();
        }
    }
}
