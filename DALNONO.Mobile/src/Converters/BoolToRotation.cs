using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Turns an expand arrow half round (180 degrees) while its section is open.
    /// </summary>
    public class BoolToRotation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? 180d : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
