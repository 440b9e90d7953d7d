// Stand-in for Xamarin.Forms.Maps' Position (the package's renderers need the Android workload): a
// point on the earth in degrees; equal when latitude and longitude are equal.
namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj) =>
            obj is Position other && Latitude == other.Latitude && Longitude == other.Longitude;

        public override int GetHashCode() => (Latitude, Longitude).GetHashCode();

        public static bool operator ==(Position left, Position right) => left.Equals(right);

        public static bool operator !=(Position left, Position right) => !left.Equals(right);

        public override string ToString() => $"{Latitude}, {Longitude}";
    }
}
