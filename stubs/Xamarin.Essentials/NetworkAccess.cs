// Stands in for Xamarin.Essentials.NetworkAccess.
namespace Xamarin.Essentials
{
    /// <summary>
    /// How far the device's network reaches.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }
}
