using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// The text with its first letter in upper case, e.g. "monday" gives "Monday".
    /// </summary>
    public class FirstLetterUppercase : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();
            return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0], culture) + text.Substring(1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
