/*
 * Holds the display fields of a finished booking attempt for its status page. Status is the only
 * input with logic: BookingSuccessful and BookingStatusText are computed from it on each read, and
 * its setter raises their change events as well. Every setter compares ordinally and raises
 * PropertyChanged only when the value differs, so writing the same string again updates nothing.
 */
namespace DALNONO.Mobile.ViewModels.Conference
{
    using System;
    using DALNONO.Mobile.Core.Services;

    /// <summary>
    /// Shows the result of one booking attempt; BookRoomViewModel fills every property before the
    /// page is shown.
    /// </summary>
    public class BookRoomStatusViewModel : ViewModelBase
    {
        public BookRoomStatusViewModel(PronestorService pronestorService)
        {
        }

        /// <summary>
        /// Example: a Status of "abc" reads "Booking successful", while null or "" reads "Booking
        /// unsuccessful".
        /// </summary>
        public string BookingStatusText => BookingSuccessful ? "Booking successful" : "Booking unsuccessful";

        /// <summary>
        /// Any non-empty status string counts as success; null or empty counts as failure.
        /// </summary>
        public bool BookingSuccessful => !string.IsNullOrEmpty(Status);

        /// <summary>
        /// Holds the booked length as whole minutes with a unit, e.g. "45 min" as written by
        /// DoBook.
        /// </summary>
        public string BookedTime
        {
            get => _bookedTime;
            set
            {
                // Ordinal comparison is case-sensitive, so "30 min" after "30 Min" counts as a
                // change and raises the event.
                if (string.Equals(_bookedTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bookedTime = value;
                OnPropertyChanged(nameof(BookedTime));
            }
        }

        /// <summary>
        /// Holds the start and end as short times joined by " - ".
        /// </summary>
        public string BookingDuration
        {
            get => _bookingDuration;
            set
            {
                if (string.Equals(_bookingDuration, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bookingDuration = value;
                OnPropertyChanged(nameof(BookingDuration));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Seats
        {
            get => _seats;
            set
            {
                if (string.Equals(_seats, value, StringComparison.Ordinal))
                {
                    return;
                }

                _seats = value;
                OnPropertyChanged(nameof(Seats));
            }
        }

        /// <summary>
        /// Can be null: BookRoomViewModel sets its own Temp only when the room reports a positive
        /// temperature, and DoBook copies that value as it is.
        /// </summary>
        public string Temp
        {
            get => _temp;
            set
            {
                if (string.Equals(_temp, value, StringComparison.Ordinal))
                {
                    return;
                }

                _temp = value;
                OnPropertyChanged(nameof(Temp));
            }
        }

        /// <summary>
        /// All backing fields start null; while _status is null the page shows the unsuccessful
        /// text until Status is set.
        /// </summary>
        private string _status;
        private string _seats;
        private string _temp;
        private string _bookedTime;
        private string _bookingDuration;
        private string _title;
        private string _name;

        public string Status
        {
            get => _status;
            set
            {
                if (string.Equals(_status, value, StringComparison.Ordinal))
                {
                    return;
                }

                _status = value;
                // Both derived properties depend on Status, so their change events fire together
                // with it.
                OnPropertyChanged(nameof(BookingSuccessful));
                OnPropertyChanged(nameof(BookingStatusText));
                OnPropertyChanged(nameof(Status));
            }
        }
    }
}
