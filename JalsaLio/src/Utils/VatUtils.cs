/*
 * Validates and splits VAT numbers using anchored regex patterns keyed by a two-letter country
 * prefix. Parse trims the input and returns the country code plus the text after the first two
 * characters for the first pattern that matches. If none matches, it tries the bare input as
 * Italian. IsValid is true exactly when Parse returns a result.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JalsaLio.Utils
{
    public class VatUtils
    {
        /// <summary>
        /// The patterns are case-sensitive and use uppercase letters only, so lowercase input such
        /// as "de123456789" matches nothing.
        /// </summary>
        private static readonly Dictionary<string, string> RegexPatterns = new Dictionary<string, string>
        {
            { "AT", "^ATU[A-Z0-9]{8,8}$" },
            { "BE", "^BE[0-9]{10,10}$" },
            { "BG", "^BG[0-9]{9,9}$|^BG[0-9]{10,10}$" },
            { "CY", "^CY[0-9]{8,8}[A-Z]{1,1}$" },
            { "CZ", "^CZ[0-9]{8,10}$" },
            { "DE", "^DE[0-9]{9,9}$" },
            { "DK", "^DK[0-9]{8,8}$" },
            { "EE", "^EE[0-9]{9,9}$" },
            { "ES", "^ES[A-Z0-9]{1,1}[0-9]{7,7}[A-Z0-9]{1,1}$" },
            { "FI", "^FI[0-9]{8,8}$" },
            { "FR", "^FR[A-Z0-9]{2,2}[0-9]{9,9}$" },
            { "GB", "^GB[0-9]{9,9}$|^GB[0-9]{12,12}$|^GBGD[0-9]{3,3}$|^GBHA[0-9]{3,3}$" },
            { "HU", "^HU[0-9]{8,8}$" },
            { "IE", "^IE[0-9]{1,1}[A-Z0-9]{1,1}[0-9]{5,5}[A-Z]{1,1}$|^IE[0-9]{7,7}[A-W]{1,1}[A-I]{1,1}$" },
            { "IT", "^IT[0-9]{11,11}$" },
            { "LT", "^LT[0-9]{9,9}$|^LT[0-9]{12,12}$" },
            { "LU", "^LU[0-9]{8,8}$" },
            { "LV", "^LV[0-9]{11,11}$" },
            { "MT", "^MT[0-9]{8,8}$" },
            { "NL", "^NL[A-Z0-9]{9,9}B[A-Z0-9]{2,2}$" },
            { "PL", "^PL[0-9]{10,10}$" },
            { "PT", "^PT[0-9]{9,9}$" },
            { "SE", "^SE[0-9]{10,10}01$" },
            { "SI", "^SI[0-9]{8,8}$" },
            { "SK", "^SK[0-9]{10,10}$" },
            { "RO", "^RO[1-9]{1,1}[0-9]{1,9}$" },
            { "EL", "^EL[0-9]{9,9}$" },
            { "HR", "^HR[0-9]{11,11}$" },
        };

        public static VatResult Parse(string vat)
        {
            // Null, empty or whitespace-only input gives null, the same as an invalid number.
            if (string.IsNullOrWhiteSpace(vat))
            {
                return null;
            }

            vat = vat.Trim();

            // Each pattern begins with its own literal prefix, so at most one can match and the
            // dictionary's iteration order does not change the result.
            foreach (var pattern in RegexPatterns)
            {
                if (Regex.IsMatch(vat, pattern.Value))
                {
                    // Only two characters are stripped, so for AT the U stays: "ATU12345678" gives
                    // Vat "U12345678".
                    return new VatResult(pattern.Key, vat.Substring(2));
                }
            }

            // Input without a prefix is tried as Italian: eleven digits such as "12345678901"
            // become IT with the whole trimmed string as Vat.
            if (Regex.IsMatch("IT" + vat, RegexPatterns["IT"]))
            {
                return new VatResult("IT", vat);
            }

            return null;
        }

        public static bool IsValid(string vat)
        {
            return Parse(vat) != null;
        }

        public class VatResult
        {
            public VatResult(string countryCode, string vat)
            {
                this.CountryCode = countryCode;
                this.Vat = vat;
            }

            public string CountryCode { get; }

            public string Vat { get; }
        }
    }
}
