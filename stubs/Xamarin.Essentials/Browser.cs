// Stands in for Xamarin.Essentials.Browser: the page is handed to the device stand-in through DeviceHooks.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens web pages in a browser.
    /// </summary>
    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => DeviceHooks.OpenAsync("browser", new Uri(uri));
    }
}
