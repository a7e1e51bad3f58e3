using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Style of a map switch button: the application's "DefaultButton" style when selected, else
    /// its "RoundButton" style.
    /// </summary>
    public class ButtonToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value is bool selected && selected ? "DefaultButton" : "RoundButton";
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var style)
                ? style
                : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
