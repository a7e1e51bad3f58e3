/*
 * Converts a Forms Maps Position into a Google Maps LatLng with the same latitude and longitude.
 */
using Android.Gms.Maps.Model;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.Droid.Renderer
{
  static public class PositionExtention
  {
    public static LatLng ToAndroid(this Position position)
    {
      return new LatLng(position.Latitude, position.Longitude);
    }
  }
}
