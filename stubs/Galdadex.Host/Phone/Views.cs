// What the map and web view renderers do on the phone: a map (Xamarin.Forms.Maps' stand-in Map is a plain
// view) shows as a line with the region it shows, each pin as a line of its own, and a tap on a pin's line
// is a tap on the marker (SendMarkerClick); a web view shows the address of the page it loads; a button
// showing only an image is named by it.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Host
{
    static class Views
    {
        static bool _hooked;
        sealed class PinView : View { public Pin Pin; }
        static readonly ConditionalWeakTable<Map, Dictionary<Pin, PinView>> Shown = new ConditionalWeakTable<Map, Dictionary<Pin, PinView>>();

        public static void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            Hooks.Describe.Add(e => e switch
            {
                PinView p => "pin: " + p.Pin.Label,
                Map m => "map: " + m.VisibleRegion?.Center,
                WebView w => "web: " + (w.Source as UrlWebViewSource)?.Url,
                // a button showing only an image (a control no renderer here knows) is named by its image
                View v when v is IButtonController && string.IsNullOrEmpty(v.GetType().GetProperty("Text")?.GetValue(v) as string)
                    && v.GetType().GetProperty("ImageSource")?.GetValue(v) is FileImageSource f => "button: image " + f.File + (v.IsEnabled ? "" : " (disabled)"),
                _ => null,
            });
            Hooks.Children.Add(e =>
            {
                if (!(e is Map map)) return null;
                var views = Shown.GetOrCreateValue(map);
                foreach (var gone in views.Keys.Except(map.Pins).ToList()) views.Remove(gone);
                return map.Pins.Select(pin => views.TryGetValue(pin, out var v) ? v : views[pin] = new PinView { Pin = pin, Parent = map }).ToList();
            });
            Hooks.Tap.Add(e =>
            {
                if (!(e is PinView p)) return false;
                p.Pin.SendMarkerClick();
                return true;
            });
        }
    }
}
