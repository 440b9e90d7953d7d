/*
 * Connectivity states with explicit integer values, so reordering members never changes their
 * numbers.
 */
namespace SelviRel
{
    public enum ConnectivityStatus
    {
        Online = 0,
        OnlinePrivate = 1,
        Offline = 2,
        Unauthorized = 3,
        Checking = 4,
    }
}
