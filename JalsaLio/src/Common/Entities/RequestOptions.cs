/*
 * Collects the options for a data request: filters are stored as strings in FilterItems under keys
 * made of a field name plus a comparison suffix, sort directions go into SortItems keyed by field,
 * and two flags record whether children are included and whether the entity is reloaded. Callers
 * chain the methods and then read the dictionaries and flags. No method checks its field name, so
 * a null field throws in FilterEqual and Sort.
 */
using System;
using System.Collections.Generic;

namespace JalsaLio.Common.Entities
{
    /// <summary>
    /// Fluent builder; every method returns this so calls can be chained. Repeating a field
    /// overwrites its earlier value.
    /// </summary>
    public class RequestOptions
    {
        public enum SortEnum
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Paging values also go into FilterItems; PaginationItems is never filled by this class.
        /// </summary>
        public Dictionary<string, string> FilterItems { get; } = new Dictionary<string, string>();
        public Dictionary<string, SortEnum> SortItems { get; } = new Dictionary<string, SortEnum>();
        public Dictionary<string, string> PaginationItems { get; } = new Dictionary<string, string>();
        public bool IncludeChildValue { get; set; }
        public bool ReloadEntityValue { get; set; }

        /// <summary>
        /// With no argument this sets the flag to true, while ReloadEntity always needs an explicit
        /// value; both flags start false.
        /// </summary>
        public RequestOptions IncludeChild(bool value = true)
        {
            IncludeChildValue = value;
            return this;
        }

        public RequestOptions ReloadEntity(bool value)
        {
            ReloadEntityValue = value;
            return this;
        }

        public RequestOptions PageNumber(int value)
        {
            // PageNumber(2).PageSize(20) stores "pageNumber" = "2" and "pageSize" = "20", so a
            // filter on a field named "pageSize" would share the same key.
            FilterItems["pageNumber"] = value.ToString();
            return this;
        }

        public RequestOptions PageSize(int value)
        {
            FilterItems["pageSize"] = value.ToString();
            return this;
        }

        public RequestOptions Distinct(bool value)
        {
            // bool.ToString is capitalised, so Distinct(true) stores "distinct" = "True".
            FilterItems["distinct"] = value.ToString();
            return this;
        }

        public RequestOptions FilterEqual(string field, string value)
        {
            // The value is stored as given, including null, and a field named "priceMin" would
            // share its key with FilterMin("price", …).
            FilterItems[field] = value;
            return this;
        }

        public RequestOptions FilterEmpty(string field, bool value)
        {
            // Suffixes mark the comparison: field "price" with FilterMin(…, 5) adds "priceMin" =
            // "5".
            FilterItems[field + "Empty"] = value.ToString();
            return this;
        }

        public RequestOptions FilterMin(string field, int value)
        {
            FilterItems[field + "Min"] = value.ToString();
            return this;
        }

        public RequestOptions FilterMin(string field, DateTime value)
        {
            // DateTimes use the sortable "s" format, for example 2020-01-02T03:04:05, which
            // carries no time zone.
            FilterItems[field + "Min"] = value.ToString("s");
            return this;
        }

        public RequestOptions FilterMinEq(string field, int value)
        {
            // Min and MinEq use different keys, so FilterMin("age", 18) and FilterMinEq("age", 18)
            // can both be present.
            FilterItems[field + "MinEq"] = value.ToString();
            return this;
        }

        public RequestOptions FilterMinEq(string field, DateTime value)
        {
            FilterItems[field + "MinEq"] = value.ToString("s");
            return this;
        }

        public RequestOptions FilterMax(string field, int value)
        {
            FilterItems[field + "Max"] = value.ToString();
            return this;
        }

        public RequestOptions FilterMax(string field, DateTime value)
        {
            FilterItems[field + "Max"] = value.ToString("s");
            return this;
        }

        public RequestOptions FilterMaxEq(string field, int value)
        {
            FilterItems[field + "MaxEq"] = value.ToString();
            return this;
        }

        public RequestOptions FilterMaxEq(string field, DateTime value)
        {
            FilterItems[field + "MaxEq"] = value.ToString("s");
            return this;
        }

        public RequestOptions OrEmpty(string field, bool value = true)
        {
            // The default argument stores "True" under the field name plus "OrEmpty".
            FilterItems[field + "OrEmpty"] = value.ToString();
            return this;
        }

        public RequestOptions Sort(string field, SortEnum value)
        {
            // A second Sort on the same field replaces its direction.
            SortItems[field] = value;
            return this;
        }
    }
}
