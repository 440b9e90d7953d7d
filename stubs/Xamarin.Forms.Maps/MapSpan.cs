// Stand-in for Xamarin.Forms.Maps' MapSpan (the package's renderers need the Android workload): a
// region of the map, its centre and its height and width in degrees.
using System;

namespace Xamarin.Forms.Maps
{
    public class MapSpan
    {
        private const double MetersPerDegreeOfLatitude = 111320;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        // The span that reaches `radius` from the centre in each direction; a degree of longitude
        // shrinks with the cosine of the latitude.
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Meters / MetersPerDegreeOfLatitude;
            var longitudeDegrees = latitudeDegrees / Math.Max(Math.Cos(center.Latitude * Math.PI / 180), 1e-6);
            return new MapSpan(center, latitudeDegrees, Math.Min(longitudeDegrees, 360));
        }

        public override string ToString() => $"{Center} ({LatitudeDegrees:0.####}° x {LongitudeDegrees:0.####}°)";
    }
}
