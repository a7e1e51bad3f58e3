using System;
using System.Globalization;
using DALNONO.Mobile.Core.Rest.Models;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Link text of a meeting room in the room list: "Book" when a tap opens the booking form
    /// (bookable and not booked), else "Info".
    /// </summary>
    public class StatusToLinkText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var room = value as MeetingRoom;
            if (room == null)
            {
                return string.Empty;
            }

            return room.IsBooked != true && room.Bookable == true ? "Book" : "Info";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
