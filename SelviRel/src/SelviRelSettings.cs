/*
 * Holds settings as one mutable flag, IsLoggingEnabled, which defaults to false.
 */
namespace SelviRel
{
    public class SelviRelSettings
    {
        public SelviRelSettings()
        {
        }

        public bool IsLoggingEnabled
        {
            set;
            get;
        }
    }
}
