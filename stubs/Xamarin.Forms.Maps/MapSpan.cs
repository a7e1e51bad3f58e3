// Stands in for Xamarin.Forms.Maps' MapSpan.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A region of the map: its center and how many degrees it spans.
    /// </summary>
    public class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }
    }
}
