using System;
using System.Globalization;
using DALNONO.Mobile.ViewModels.Social;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Caption of a share group (ShareToGroup), as the chosen group is named on the compose page.
    /// </summary>
    public class ShareToLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ShareToGroup group ? group.ToString() : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
