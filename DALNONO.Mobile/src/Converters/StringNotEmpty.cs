/*
 * Goes by the value's ToString, so a non-string such as the number 0 counts as text and gives
 * true. Null and "" both give false. ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// True when the value has text.
    /// </summary>
    public class StringNotEmpty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
