/*
 * Anything other than a boxed true gets the false colour, including null and non-bool values.
 * ConvertBack throws, so only one-way bindings can use it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Green for true (open) and orange for false (closed).
    /// </summary>
    public class BoolToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? Color.FromHex("#669999") : Color.FromHex("#DD8633");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
