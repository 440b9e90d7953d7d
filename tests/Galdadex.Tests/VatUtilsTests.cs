/*
 * Tests that VatUtils.Parse trims input and splits the country prefix from the number, expecting
 * IT when no prefix is given, and that IsValid refuses blank, lower-case, spaced or GR-prefixed
 * numbers.
 */
using JalsaLio.Utils;
using Xunit;

namespace Galdadex.Tests
{
    public class VatUtilsTests
    {
        [Theory]
        [InlineData("ATU12345678", "AT", "U12345678")]
        [InlineData(" IT12345678901 ", "IT", "12345678901")]
        [InlineData("12345678901", "IT", "12345678901")]
        [InlineData("EL123456789", "EL", "123456789")]
        public void Parse_splits_country_and_number(string input, string country, string vat)
        {
            var result = VatUtils.Parse(input);
            Assert.Equal(country, result.CountryCode);
            Assert.Equal(vat, result.Vat);
        }

        /// <summary>
        /// Greek numbers pass Parse with the EL prefix in the theory above, so here the GR form is
        /// expected to be refused.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("   ")]
        [InlineData("it12345678901")]
        [InlineData("IT 12345678901")]
        [InlineData("GR123456789")]
        public void IsValid_refuses_bad_numbers(string input)
        {
            Assert.False(VatUtils.IsValid(input));
        }
    }
}
