// Stands in for Xamarin.Essentials.GeolocationAccuracy.
namespace Xamarin.Essentials
{
    /// <summary>
    /// How precise a requested location should be.
    /// </summary>
    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }
}
