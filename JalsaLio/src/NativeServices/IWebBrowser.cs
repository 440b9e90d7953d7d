namespace JalsaLio.NativeServices
{
    /// <summary>
    /// The device's browser.
    /// </summary>
    public interface IWebBrowser
    {
        void Open(string url);
    }
}
