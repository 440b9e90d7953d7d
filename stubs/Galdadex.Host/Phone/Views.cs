// What the web view renderer does on the phone: a web view shows the address of the page it loads.
using Xamarin.Forms;

namespace Galdadex.Host
{
    static class Views
    {
        static bool _hooked;

        public static void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            Hooks.Describe.Add(e => e is WebView w ? "web: " + (w.Source as UrlWebViewSource)?.Url : null);
        }
    }
}
