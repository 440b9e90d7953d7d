namespace JalsaLio.Common
{
    /// <summary>
    /// An item that knows its place in a displayed list; set by ListPositions.HandleListPositions.
    /// </summary>
    public interface IListPosition
    {
        int ListPosition { get; set; }

        bool ListIsFirst { get; set; }

        bool ListIsLast { get; set; }
    }
}
