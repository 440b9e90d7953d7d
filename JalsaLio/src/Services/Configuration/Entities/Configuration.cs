/*
 * Holds one configuration entry: an identifier, a Value kept as a string for every declared
 * DataType, and a Crypted flag.
 */
namespace JalsaLio.Services.Configuration.Entities
{
    public class Configuration
    {
        #region Enums

        public enum DataTypeEnum
        {
            String,
            Int,
            Decimal,
            Boolean,
            DateTime
        }

        #endregion
        #region Properties

        public DataTypeEnum DataType { get; set; }

        public string ConfigurationId { get; set; }

        public string Value { get; set; }

        public bool Crypted { get; set; }

        #endregion
    }
}
