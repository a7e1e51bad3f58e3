/*
 * Latitude and longitude pair used for the outline points of a site section.
 */
namespace DALNONO.Mobile.Core.Services
{
    public class GeoPoints
    {
        public double Lat { get; set; }
        public double Lng { get; set; }

    }
}
