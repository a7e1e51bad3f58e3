// Stands in for Xamarin.Forms.Maps' Pin.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A marker on the map.
    /// </summary>
    public class Pin
    {
        public PinType Type { get; set; }

        public Position Position { get; set; }

        public string Label { get; set; }
    }
}
