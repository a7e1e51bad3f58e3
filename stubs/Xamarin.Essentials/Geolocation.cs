// Stands in for Xamarin.Essentials.Geolocation: the device stand-in stands still at a configured position, the
// environment variable DALNONO_POSITION ("lat,lon", invariant culture), else central Stockholm.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's location.
    /// </summary>
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Current());

        public static Task<Location> GetLocationAsync() => Task.FromResult(Current());

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Current());

        private static Location Current()
        {
            var parts = (Environment.GetEnvironmentVariable("DALNONO_POSITION") ?? "59.3293,18.0686").Split(',');
            return new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
