/*
 * Backs the room booking page. Setting RoomId loads the room list from the service, picks the
 * matching room and fills the display properties, colour, booking list and an upper time limit.
 * StartTime and EndTime form the booking window. Their setters keep EndTime at least one 15-minute
 * step after StartTime and refresh Length and the step-related bindings. IncTime and DecTime move
 * EndTime by that step, never past _maxTime. DoBook sends the request with the start moved to one
 * minute from now and the end rounded up to a quarter hour, fills the status page's view model,
 * publishes a change message and replaces this page with the status page.
 */
namespace DALNONO.Mobile.ViewModels.Conference
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Acr.UserDialogs;
    using DALNONO.Mobile.Core;
    using DALNONO.Mobile.Core.Rest.Models;
    using DALNONO.Mobile.Core.Services;
    using DALNONO.Mobile.Views.Conference;
    using TinyPubSubLib;
    using Xamarin.Forms;
    using Settings = Core.Helpers.Settings;

    public class BookRoomViewModel : ViewModelBase
    {
        public BookRoomViewModel(PronestorService pronestorService)
        {
            _pronestorService = pronestorService;
            // The signed-in user's full name is the default meeting title; DoBook falls back to a
            // fixed title when it is empty.
            BookingTitle = Settings.FullName;
        }

        public string AvailableText
        {
            get => _availableText;
            set
            {
                if (string.Equals(_availableText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _availableText = value;
                OnPropertyChanged(nameof(AvailableText));
            }
        }

        public string BookingTitle
        {
            get => _bookingTitle;
            set
            {
                if (string.Equals(_bookingTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bookingTitle = value;
                OnPropertyChanged(nameof(BookingTitle));
            }
        }

        public string InformationText
        {
            get => _informationText;
            set
            {
                if (string.Equals(_informationText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _informationText = value;
                OnPropertyChanged(nameof(InformationText));
            }
        }

        /// <summary>
        /// Start of the booking window; DoBook overwrites it with one minute from now before
        /// sending, so its earlier value only shapes the display and the next-booking lookup in
        /// FetchRoomData.
        /// </summary>
        private DateTime _startTime = DateTime.Now;
        /// <summary>
        /// Latest allowed end time, two hours after construction unless FetchRoomData lowers it to
        /// the start of a booking due within two hours; IncTime, CanInc and RoundEndTime all cap at
        /// it.
        /// </summary>
        private DateTime _maxTime = DateTime.Now.AddHours(2);

        public DateTime StartTime
        {
            get => _startTime;

            set
            {
                if (DateTime.Equals(_startTime, value))
                {
                    return;
                }

                _startTime = value;
                // Length, CanDec and DecTime depend on the start, so their bindings are refreshed
                // here; CanInc only reads EndTime and _maxTime, so it is left to the EndTime
                // setter.
                OnPropertyChanged(nameof(Length));
                OnPropertyChanged(nameof(CanDec));
                OnPropertyChanged(nameof(DecTime));
                OnPropertyChanged(nameof(StartTime));
                // Keeps the window at least one step long: with EndTime 10:30 and a new start of
                // 10:20, 10:30 <= 10:35, so EndTime moves to 10:35 and its own setter raises the
                // remaining notices.
                if (this.EndTime <= value.Add(_step))
                {
                    this.EndTime = value.Add(_step);
                }
            }
        }

        private string _informationText = "Loading...";
        private string _availableText;
        private string _bookingTitle;

        private static readonly Color _bookedColor = Color.FromHex("#675C53");
        private static readonly Color _freeColor = Color.FromHex("#66999B");

        /// <summary>
        /// The free colour is also what shows before any room data loads; FetchRoomData switches to
        /// the booked colour for rooms that are booked or occupied.
        /// </summary>
        private Color _color = _freeColor;

        public Color Color
        {
            get => _color;

            set
            {
                if (_color == value)
                {
                    return;
                }

                _color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        /// <summary>
        /// Whole minutes between start and end, rounded; 10:00 to 10:30 gives 30 min.
        /// </summary>
        public string Length => Math.Round((this.EndTime - this.StartTime).TotalMinutes) + " min";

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

        private string _name;
        private string _seats;
        private string _temp;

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

        public DateTime EndTime
        {
            get => _endTime;

            set
            {
                if (DateTime.Equals(_endTime, value))
                {
                    return;
                }

                _endTime = value;
                OnPropertyChanged(nameof(Length));
                OnPropertyChanged(nameof(CanInc));
                OnPropertyChanged(nameof(CanDec));
                OnPropertyChanged(nameof(IncTime));
                OnPropertyChanged(nameof(DecTime));
                OnPropertyChanged(nameof(EndTime));
            }
        }

        public string RoomId
        {
            get => _roomId;

            set
            {
                if (string.Equals(_roomId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _roomId = value;

                OnPropertyChanged(nameof(RoomId));
                // Each new id starts a fresh load; the task is not awaited, so the setter returns
                // before the room's data arrives.
                FetchRoomData(value);
            }
        }

        private string _roomId;

        private async Task FetchRoomData(string value)
        {
            // The whole room list for the current site is fetched and searched by id; when no room
            // matches, selectedRoom becomes null and nothing shown on the page changes.
            var allRooms = await _pronestorService.GetRoomsAsync(Settings.CurrentPortalName.ToLower());
            selectedRoom = allRooms.Rooms.FirstOrDefault(d => d.Id.Equals(value));
            if (selectedRoom != null)
            {
                // The booking list is shown in start order.
                Bookings = new ObservableCollection<Booking>(selectedRoom.Bookings.OrderBy(d => d.Start));

                var isBooked = selectedRoom.IsBooked.Value;
                // Occupancy only counts for rooms with sensors, so a booked room without sensors
                // reads here as booked and not occupied; the colour further down uses the raw
                // IsOccupied flag instead.
                var isOccupied = selectedRoom.IsOccupied.Value && selectedRoom.HasSensors.Value;
                Name = selectedRoom.Title;
                Seats = selectedRoom.Seats + " seats";
                AvailableText = isBooked ? "Booked" : "Available";

                // InformationText is set in stages and later steps overwrite earlier ones: the
                // non-bookable text replaces the booked text, and the booked-but-unoccupied case
                // at the end replaces both.
                if (isBooked)
                {
                    InformationText = "This room is booked right now";
                    if (!isOccupied)
                    {
                        InformationText += " but is not occupied by anyone, feel free to use this room.\nYou can not reserve the room " +
                                           "and the booker might need the room";
                    }
                }

                if (!selectedRoom.Bookable.Value)
                {
                    InformationText = "This area cannot be booked, but can be used for an indefinite amount of time.\n\nThese kind of" +
                                      " areas usually have no walls or doors, and might be inconvenient for meetings which require " +
                                      "privacy or deep focus.\n\n" +
                                      "On the flip side, these areas are amazing for brainstorming and other creative " +
                                      "sessions!";
                    // A room description, when present, replaces the generic text for non-bookable
                    // areas, and the occupancy note is appended after it.
                    if (!string.IsNullOrEmpty(selectedRoom.Description))
                    {
                        InformationText = selectedRoom.Description;
                    }

                    if (isOccupied)
                    {
                        InformationText += "\nThere is someone in this area right now.";
                    }
                }

                // For a booked room with nobody in it, AvailableText ends as Booked but is not
                // occupied by anyone.; an occupied room that is not booked reads Available but is
                // occupied.
                if (isBooked && !isOccupied)
                {
                    AvailableText += " but is not occupied by anyone.";
                    InformationText = "Feel free to use this room but keep in mind that the original meeting’s participants might " +
                                      "still show up and ask you for the room.";
                }
                else if (isOccupied)
                {
                    if (isBooked)
                    {
                        AvailableText += " and is occupied";
                    }
                    else
                    {
                        AvailableText += " but is occupied";
                    }
                }

                // Only a room that is neither booked nor occupied gets the free colour.
                Color = !selectedRoom.IsBooked.Value && !selectedRoom.IsOccupied.Value ? _freeColor : _bookedColor;
                // Temp is left at its previous value when the reading is zero or below.
                if (selectedRoom.Temp.Value > 0)
                {
                    Temp = selectedRoom.Temp.Value + " °C";
                }

                // Only a room that is not booked gets a time limit from its next booking, which is
                // the first booking whose local start falls after _startTime.
                if (selectedRoom.Bookings != null && !isBooked)
                {
                    var next = selectedRoom.Bookings.OrderBy(d => d.StartLocal).FirstOrDefault(d => d.StartLocal > _startTime);
                    if (next != null)
                    {
                        var timeUntilNext = next.StartLocal.Value - DateTime.Now;

                        // Example: at 10:00 with the next booking at 10:50, the text becomes
                        // Available for 50 min, _maxTime becomes 10:50 and any EndTime past it is
                        // pulled back; a booking two hours or more away leaves _maxTime as it was.
                        if (timeUntilNext.TotalMinutes < 120)
                        {
                            AvailableText = "Available for " + Math.Round(timeUntilNext.TotalMinutes) + " min";
                            _maxTime = next.StartLocal.Value;
                            if (this.EndTime > _maxTime)
                            {
                                this.EndTime = _maxTime;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One step of the end-time controls, and also the shortest window the StartTime setter
        /// allows.
        /// </summary>
        private static TimeSpan _step = TimeSpan.FromMinutes(15);

        /// <summary>
        /// True while one more step would still end before _maxTime: with _maxTime 12:00, an
        /// EndTime of 11:40 allows it (11:55) and 11:45 does not (12:00).
        /// </summary>
        public bool CanInc => !(_maxTime <= this.EndTime.Add(_step));
        /// <summary>
        /// Requires the window to be at least two steps long now: start 10:00 and end 10:30 give
        /// 10:15 &gt;= 10:15, which is true, while an end of 10:15 gives false.
        /// </summary>
        public bool CanDec => this.EndTime.Add(-_step) >= this.StartTime.Add(_step);

        /// <summary>
        /// Each read builds a new Command. A step that would reach or pass _maxTime snaps EndTime
        /// to _maxTime exactly, so with _maxTime 12:00 an EndTime of 11:50 becomes 12:00, not
        /// 12:05.
        /// </summary>
        public ICommand IncTime
            => new Command(() =>
            {
                if (_maxTime <= this.EndTime.Add(_step))
                {
                    this.EndTime = _maxTime;
                }
                else
                {
                    this.EndTime = this.EndTime.Add(_step);
                }
            });

        public ICommand DecTime
            => new Command(() =>
            {
                // Steps only while the window stays at least one step long, so it never drops
                // below 15 minutes.
                if (this.CanDec)
                {
                    this.EndTime = this.EndTime.Add(-_step);
                }
            });

        public ICommand DoBook
            => new Command(async () =>
            {
                // The loading dialog stays up until the status page is filled, including when the
                // booking call throws.
                UserDialogs.Instance.ShowLoading("Reserving room...");

                // The booking starts one minute from now whatever was shown, and this setter may
                // push EndTime forward to keep one step between them.
                this.StartTime = DateTime.Now.AddMinutes(1);
                var title = this.BookingTitle;
                // The end is rounded after the start change so that it includes any push made by
                // the StartTime setter.
                var endTime = RoundEndTime();

                if (string.IsNullOrEmpty(title))
                {
                    title = "Booked from app";
                }

                // Stays null when the call throws, and that null is the status the status page
                // receives.
                string result = null;
                try
                {
                    result = await _pronestorService.BookRoomAsync(new BookingRequest
                    {
                        SiteId = Settings.CurrentPortalName.ToLower(),
                        RoomId = this.RoomId,
                        StartDate = this.StartTime,
                        EndDate = endTime,
                        Title = title,
                    });
                }
                catch (Exception e)
                {
                    // A refused booking ends on the status page as unsuccessful.
                    ExceptionHelper.HandleSilent(e, "Booking refused");
                }

                // The status page is resolved with its view model already bound, and its fields
                // are filled from this page's room data and the final start and end times.
                var roomView = Resolver.Resolve<BookRoomStatusView>();
                var viewModel = roomView.BindingContext as BookRoomStatusViewModel;
                viewModel.Status = result;
                viewModel.Name = this.Name;
                viewModel.Seats = this.Seats;
                viewModel.Temp = this.Temp;
                viewModel.BookingDuration = this.StartTime.ToShortTimeString() + " - " + endTime.ToShortTimeString();
                viewModel.Title = title;
                viewModel.BookedTime = Math.Round((endTime - this.StartTime).TotalMinutes) + " min";

                UserDialogs.Instance.HideLoading();


                // Tells subscribers that bookings changed; the room list's subscription flags a
                // reload for its next appearance.
                TinyPubSub.Publish("conferenceChanged");

                // Captured before the push so that, once the status page is shown, this booking
                // page can be removed and Back skips it.
                var lastPage = this.Navigation.NavigationStack.Last();

                await this.Navigation.PushAsync(roomView);

                // The continuation may run off the main thread, so the page removal is sent back
                // to it.
                await Task.Delay(500).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.RemovePage(lastPage);
                    });
                }); // Small delay to give the UI some operation room but it appears instant
            });

        /// <summary>
        /// Rounds EndTime up to the next quarter hour and clears its seconds, then caps the result
        /// at _maxTime. Example: 10:37:42 gives Math.Ceiling(37 / 15) * 15 - 37 = 45 - 37 = 8
        /// minutes, so 10:45:42 minus 42 seconds, which is 10:45:00. A time already on a quarter
        /// keeps its minutes, and minute 50 rolls into the next hour.
        /// </summary>
        private DateTime RoundEndTime()
        {
            var minutesToAdd = Math.Ceiling(this.EndTime.Minute / 15f) * 15 - this.EndTime.Minute;
            var time = this.EndTime.AddMinutes(minutesToAdd).AddSeconds(-this.EndTime.Second);
            // If the rounded time reaches or passes _maxTime, _maxTime itself is returned.
            if (_maxTime > time)
            {
                return time;
            }

            return _maxTime;
        }

        /// <summary>
        /// The window's default end is 30 minutes after construction.
        /// </summary>
        private DateTime _endTime = DateTime.Now.AddMinutes(30);


        private PronestorService _pronestorService { get; }

        /// <summary>
        /// Set by every FetchRoomData call, and null when that call found no room with the id.
        /// </summary>
        private MeetingRoom selectedRoom;

        private ObservableCollection<Booking> _bookings;

        public ObservableCollection<Booking> Bookings
        {
            get => _bookings;
            set
            {
                if (object.Equals(Bookings, value))
                {
                    return;
                }

                _bookings = value;
                OnPropertyChanged(nameof(Bookings));
            }
        }
    }
}
