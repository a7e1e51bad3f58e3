/*
 * Plain data for one map polygon: its vertices, fill and stroke settings that only this assembly
 * can set, a title defaulting to "Charger", and a status text. Center is recomputed from Points on
 * every read.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.Controls
{
    public class Polygon
    {
        public List<Position> Points { get; set; } = new List<Position>();

        public Color Color { get; internal set; }

        public Color StrokeColor { get; internal set; }

        public int StrokeWidth { get; internal set; }

        public Position Center => this.FindCenter();

        public string Title { get; set; } = "Charger";

        public string StatusText { get; set; }

        /// <summary>
        /// Returns the midpoint of the bounding box; X tracks latitude and Y longitude. For points
        /// (59.40, 17.95) and (59.41, 17.97), the result is (59.405, 17.96).
        /// </summary>
        private Position FindCenter()
        {
            // -200 is below every valid latitude and longitude, so the first point always replaces
            // it. With no points, the starting values remain and feed the final average.
            var maxX = -200.0;
            var maxY = -200.0;
            var minX = double.MaxValue;
            var minY = double.MaxValue;

            foreach (var point in this.Points)
            {
                if (point.Latitude < minX)
                {
                    minX = point.Latitude;
                }

                if (point.Longitude < minY)
                {
                    minY = point.Longitude;
                }

                if (point.Latitude > maxX)
                {
                    maxX = point.Latitude;
                }

                if (point.Longitude > maxY)
                {
                    maxY = point.Longitude;
                }
            }

            return new Position((maxX + minX) * .5, (maxY + minY) * .5);
        }
    }
}
