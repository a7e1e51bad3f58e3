using System;
using System.Globalization;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Background of a button that is enabled by the value: green when true, light grey when
    /// false.
    /// </summary>
    public class EnabledButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? Color.FromHex("#669999") : Color.FromHex("#DBDBDB");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
