// Stands in for the phone's own screens the app opens: the system settings (ISystemSettings: the Wi-Fi
// page) and the browser (IWebBrowser). Both leave the app; the host shows where the phone went.
using System.Collections.Generic;
using JalsaLio.NativeServices;

namespace Galdadex.Host
{
    public sealed class SystemSettings : ISystemSettings
    {
        public int WifiOpened { get; private set; }
        public void OpenWifiSettings() { WifiOpened++; Host.Current?.Note("settings: Wi-Fi"); }
    }

    public sealed class WebBrowser : IWebBrowser
    {
        public List<string> Opened { get; } = new List<string>();
        public void Open(string url) { Opened.Add(url); Host.Current?.Note("browser: " + url); }
    }
}
