using System;
using System.Globalization;
using DALNONO.Mobile.Core.Rest.Models;
using Xamarin.Forms;

namespace DALNONO.Mobile.Converters
{
    /// <summary>
    /// Colour of a meeting room in the room list: free when neither booked nor occupied, else
    /// booked (the colours of the room pages).
    /// </summary>
    public class StatusToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var room = value as MeetingRoom;
            if (room == null)
            {
                return Color.Default;
            }

            return room.IsBooked != true && room.IsOccupied != true
                ? Color.FromHex("#66999B")
                : Color.FromHex("#675C53");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
