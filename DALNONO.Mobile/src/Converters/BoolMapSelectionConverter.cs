using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Text of the map switch button: while the charging sections show it offers the garage, else
    /// the charging stations.
    /// </summary>
    public class BoolMapSelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isPolygons && isPolygons ? "Garage" : "Charging stations";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
