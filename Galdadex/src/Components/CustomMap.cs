/*
 * Extends the map with a bindable Position. Each new position recenters the view on a three-mile
 * radius around it and drops a pin there.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Components
{
    public class CustomMap : Map
    {
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(
                propertyName: "Position",
                returnType: typeof(Position),
                declaringType: typeof(CustomMap),
                defaultValue: default(Position),
                propertyChanged: PositionPropertyChanged);

        /// <summary>
        /// Runs after the stored value changes. The type checks skip anything that is not a
        /// CustomMap receiving a Position.
        /// </summary>
        static void PositionPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is CustomMap map)
            {
                if (newvalue is Position position)
                {
                    // Update currently displayed map region.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(3)));

                    // Set a pin on the map.
                    var pin = new Pin
                    {
                        Label = "Galdadex",
                        Type = PinType.Place,
                        Position = position
                    };

                    // Earlier pins are not removed here, so each position change adds one more pin
                    // to the collection.
                    map.Pins.Add(pin);
                }
            }
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set
            {
                // Position is a struct compared by value, so reassigning the same coordinates
                // leaves the map untouched.
                if (Position == value)
                    return;

                SetValue(PositionProperty, value);
                OnPropertyChanged(nameof(Position));
            }
        }
    }
}
