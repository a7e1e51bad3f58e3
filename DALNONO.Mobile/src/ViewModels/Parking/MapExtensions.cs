/*
 * Turns parking-spot and charger-section records into Xamarin.Forms.Maps positions, pins and the
 * custom Polygon control. Shapes are green when there is free capacity or an available charger,
 * and red otherwise. Coordinates stored as strings are parsed with the invariant culture, so a dot
 * is the decimal separator whatever the device locale. MergeOnHouse collapses spots sharing a name
 * into one entry with summed counts.
 */
using System.Globalization;
using System.Linq;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.ViewModels.Parking
{
    public static class MapExtensions
    {
        public static DALNONO.Mobile.Controls.Polygon ToPolygon(this SiteSectionChargerStatus that)
        {
            return new DALNONO.Mobile.Controls.Polygon()
            {
                Color = that.HasAvailabelCharger ? Color.FromHex("#C2E791") : Color.FromHex("#E05E59"),
                StrokeColor = Color.White,
                Title = that.SectionName,
                StrokeWidth = 2,
                Points = that.Points.Select(d => d.ToPosition()).ToList(),
                StatusText = that.StatusText
            };
        }

        public static  Xamarin.Forms.Maps.Pin ToPin(this ParkingSpot that)
        {
            var pin = new Xamarin.Forms.Maps.Pin();
            // Capacity above Value means places remain: Capacity 10, Value 7 gives SearchResult,
            // while a full spot (10, 10) gives Generic.
            pin.Type = that.Capacity > that.Value ? PinType.SearchResult : PinType.Generic;
            pin.Position = new Position(double.Parse(that.Latitude, CultureInfo.InvariantCulture.NumberFormat), double.Parse(that.Longitude,CultureInfo.InvariantCulture.NumberFormat));
            // The label holds the whole spot serialized as JSON rather than display text, so a
            // reader of the pin can deserialize it back.
            pin.Label = JsonConvert.SerializeObject(that);
            return pin;
        }

        public static DALNONO.Mobile.Controls.Polygon ToPolygon(this ParkingSpot parkingSpot, ChargerService chargerService)
        {
            // The outline comes from the charger section found at the spot's coordinates, not from
            // the spot itself.
            var chargerSection = chargerService.GetSection(double.Parse(parkingSpot.Latitude, CultureInfo.InvariantCulture.NumberFormat), double.Parse(parkingSpot.Longitude, CultureInfo.InvariantCulture.NumberFormat));
            return new DALNONO.Mobile.Controls.Polygon()
            {
                Color = parkingSpot.Value < parkingSpot.Capacity ? Color.FromHex("#C2E791") : Color.FromHex("#E05E59"),
                StrokeColor = Color.White,
                Title = parkingSpot.Name,
                StrokeWidth = 2,
                Points = chargerSection.Points.Select(p=> new Position(p.Lat,p.Lng)).ToList(),
                StatusText = $"{parkingSpot.Capacity - parkingSpot.Value} free"
            };
        }

        public static Position ToPosition(this GeoPoints that)
        {
            return new Position(that.Lat, that.Lng);
        }

        public static Position ToPosition(this ParkingSpot parkingSpot)
        {
            return new Position(double.Parse(parkingSpot.Latitude, CultureInfo.InvariantCulture.NumberFormat), double.Parse(parkingSpot.Longitude, CultureInfo.InvariantCulture.NumberFormat));
        }

        public static System.Collections.Generic.IEnumerable<ParkingSpot> MergeOnHouse(this  System.Collections.Generic.IEnumerable<ParkingSpot> parkingSpots)
        {
            // Spots are grouped by Name. Coordinates, description and indoor flag come from each
            // group's first spot, while Capacity and Value are summed, so 5/2 and 3/3 become 8/5.
            // The query is lazy and re-runs on each enumeration.
            return parkingSpots.GroupBy(parkingSpot => parkingSpot.Name).Select(spotsOfHouse =>
                        new ParkingSpot()
                        {
                            Name = spotsOfHouse.Key,
                            Longitude = spotsOfHouse.First().Longitude,
                            Latitude = spotsOfHouse.First().Latitude,
                            Capacity = spotsOfHouse.Sum(p => p.Capacity),
                            Description = spotsOfHouse.First().Description,
                            Indoor = spotsOfHouse.First().Indoor,
                            Value = spotsOfHouse.Sum(p => p.Value)
                        });
        }
    }
}
