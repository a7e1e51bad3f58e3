using System;
using System.Globalization;
using DALNONO.Mobile.Core.Services;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Indicator colour of a parking spot: green while places are free, red when full (the
    /// colours of the map legend).
    /// </summary>
    public class ParkingColorIndicatorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ParkingSpot spot && spot.Capacity > spot.Value
                ? Color.FromHex("#B8E986")
                : Color.FromHex("#F0858A");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
