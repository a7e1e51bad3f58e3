// Stands in for Xamarin.Forms.Maps' Position.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A latitude/longitude pair in degrees, compared by value.
    /// </summary>
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            // Values are kept as given; Xamarin.Forms clamps latitude to ±90 and longitude to
            // ±180.
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public static bool operator ==(Position left, Position right) => left.Equals(right);

        public static bool operator !=(Position left, Position right) => !left.Equals(right);

        public bool Equals(Position other) => Latitude == other.Latitude && Longitude == other.Longitude;

        public override bool Equals(object obj) => obj is Position other && Equals(other);

        public override int GetHashCode() => Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
    }
}
