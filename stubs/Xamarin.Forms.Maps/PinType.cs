// Stands in for Xamarin.Forms.Maps' PinType.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// The kind of a map pin.
    /// </summary>
    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }
}
