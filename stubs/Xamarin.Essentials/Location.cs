// Stands in for Xamarin.Essentials.Location: a position on the earth and great-circle distances from it.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A position given by latitude and longitude in degrees.
    /// </summary>
    public class Location
    {
        private const double EarthRadiusKm = 6371;

        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// The great-circle (haversine) distance from this location to the given one.
        /// </summary>
        public double CalculateDistance(double latitude, double longitude, DistanceUnits units) =>
            CalculateDistance(Latitude, Longitude, latitude, longitude, units);

        /// <summary>
        /// The great-circle (haversine) distance between two positions.
        /// </summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            var dLat = ToRadians(latitudeEnd - latitudeStart);
            var dLon = ToRadians(longitudeEnd - longitudeStart);
            var a = Math.Pow(Math.Sin(dLat / 2), 2)
                + Math.Cos(ToRadians(latitudeStart)) * Math.Cos(ToRadians(latitudeEnd)) * Math.Pow(Math.Sin(dLon / 2), 2);
            var km = EarthRadiusKm * 2 * Math.Asin(Math.Sqrt(a));
            return units == DistanceUnits.Miles ? km / 1.609344 : km;
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180;
    }
}
