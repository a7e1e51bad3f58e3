using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// A colour for a flag. The parameter "#falseHex/#trueHex" names the two colours; without it
    /// true is green and false orange.
    /// </summary>
    public class BoolToStatusColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var colors = (parameter as string)?.Split('/');
            if (colors == null || colors.Length != 2)
            {
                colors = new[] { "#DD8633", "#669999" };
            }

            return Color.FromHex(value is bool b && b ? colors[1] : colors[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
