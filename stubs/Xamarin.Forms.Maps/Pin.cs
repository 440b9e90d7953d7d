// Stand-in for Xamarin.Forms.Maps' Pin and PinType (the package's renderers need the Android
// workload): a labelled marker at a position; a tap on it (SendMarkerClick, what the map renderer
// calls) raises MarkerClicked.
using System;

namespace Xamarin.Forms.Maps
{
    public enum PinType
    {
        Generic,
        Place
    }

    public class Pin
    {
        public string Label { get; set; }

        public PinType Type { get; set; }

        public Position Position { get; set; }

        public event EventHandler<PinClickedEventArgs> MarkerClicked;

        public bool SendMarkerClick()
        {
            var args = new PinClickedEventArgs();
            MarkerClicked?.Invoke(this, args);
            return args.HideInfoWindow;
        }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public bool HideInfoWindow { get; set; }
    }
}
