namespace JalsaLio.Common
{
    /// <summary>
    /// An item a list lets the user select.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
