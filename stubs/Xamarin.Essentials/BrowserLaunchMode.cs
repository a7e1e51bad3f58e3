// Stands in for Xamarin.Essentials.BrowserLaunchMode.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Whether a page opens in the app's own browser tab or in the device's browser.
    /// </summary>
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }
}
