// Stands in for Xamarin.Essentials.DistanceUnits.
namespace Xamarin.Essentials
{
    /// <summary>
    /// The unit of a calculated distance.
    /// </summary>
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }
}
