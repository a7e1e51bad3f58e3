// Stands in for Xamarin.Essentials.Launcher: the address (tel:, mailto:, geo:, a document...) is handed to the
// device stand-in through DeviceHooks.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens an address in the app the device has for it.
    /// </summary>
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri) => DeviceHooks.OpenAsync("launcher", uri);

        /// <summary>
        /// Returns whether the device could open uri.
        /// </summary>
        public static Task<bool> TryOpenAsync(Uri uri) => DeviceHooks.OpenAsync("launcher", uri);
    }
}
