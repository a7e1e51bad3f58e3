using System.Collections.Generic;
using DALNONO.Mobile.Core.Services;

namespace DALNONO.Mobile.Core.Extensions
{
    public static class GeoExtensions
    {
        /// <summary>
        /// True when the point lies inside the polygon given by its corner points (ray casting).
        /// </summary>
        public static bool Within(this List<GeoPoints> ring, GeoPoints point)
        {
            var inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i].Lat > point.Lat) != (ring[j].Lat > point.Lat)
                    && point.Lng < (ring[j].Lng - ring[i].Lng) * (point.Lat - ring[i].Lat) / (ring[j].Lat - ring[i].Lat) + ring[i].Lng)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
