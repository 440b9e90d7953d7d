// Stand-in for Xamarin.Forms.Maps' Pin and PinType (the package's renderers need the Android
// workload): a labelled marker at a position.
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
    }
}
