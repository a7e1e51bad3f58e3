/*
 * Builds the name of a bundled image from the group's text in lower case: a group whose ToString
 * gives "All" loads "shareall.png". ToLowerInvariant keeps the file name the same on every device
 * culture. Any other value gives null, so no image shows.
 */
using System;
using System.Globalization;
using DALNONO.Mobile.ViewModels.Social;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Tile image of a share group (ShareToGroup).
    /// </summary>
    public class ShareToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ShareToGroup group ? ImageSource.FromFile($"share{group.ToString().ToLowerInvariant()}.png") : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
