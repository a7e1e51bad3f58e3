// Stands in for Xamarin.Essentials.Connectivity: the device stand-in is always online.
namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's network state.
    /// </summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
