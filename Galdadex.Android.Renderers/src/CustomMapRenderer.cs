/*
 * Supplies Android map markers for CustomMap: each Forms pin becomes a Google Maps marker at the
 * pin's coordinates, titled with its label, with its address as snippet, and with one fixed icon.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Galdadex.Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Galdadex.Components;

[assembly: ExportRenderer(typeof(CustomMap), typeof(CustomMapRenderer))]
namespace Galdadex.Android.Renderers
{
    public class CustomMapRenderer : MapRenderer
    {
        public CustomMapRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override MarkerOptions CreateMarker(Pin pin)
        {
            var marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);
            // The icon is loaded from a compiled resource id, so every pin shows the same image
            // rather than the default marker.
            marker.SetIcon(BitmapDescriptorFactory.FromResource(2131165737));
            return marker;
        }
    }
}
