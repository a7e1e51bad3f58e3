/*
 * Builds the grouped room list. LoadData fetches all rooms for the current site off the main
 * thread, then on the main thread sorts them into labelled Group collections and replaces Rooms
 * with only the non-empty groups. Each Group is an observable list of rooms with an upper-cased
 * header and a short name. A reload runs on the first Appearing, on Refresh, and on the next
 * Appearing after a conferenceChanged message, which BookRoomViewModel publishes after a booking.
 * Tapping a room opens either the booking page or an info page, chosen from the room's booked and
 * bookable flags.
 */
namespace DALNONO.Mobile.ViewModels.Conference
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using DALNONO.Mobile.Core;
    using DALNONO.Mobile.Core.Rest.Models;
    using DALNONO.Mobile.Core.Services;
    using DALNONO.Mobile.Views.Conference;
    using TinyPubSubLib;
    using Xamarin.Forms;
    using Settings = Core.Helpers.Settings;

    public class Group : ObservableCollection<MeetingRoom>
    {
        public string Name
        {
            get => _name;

            private set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        public string ShortName
        {
            get => _shortName;

            private set
            {
                if (string.Equals(_shortName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _shortName = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShortName)));
            }
        }

        private string _name;
        private string _shortName;

        /// <summary>
        /// The header is upper-cased once here; both names have private setters, so they stay fixed
        /// after construction.
        /// </summary>
        public Group(string Name, string ShortName)
        {
            this.Name = Name.ToUpper();
            this.ShortName = ShortName;
        }
    }

    public class PronestorViewModel : ViewModelBase
    {
        private PronestorService _pronestorService { get; }

        private ObservableCollection<Group> _rooms;

        public ObservableCollection<Group> Rooms
        {
            get => _rooms;
            set
            {
                if (object.Equals(Rooms, value))
                {
                    return;
                }

                _rooms = value;
                OnPropertyChanged(nameof(Rooms));
            }
        }

        /// <summary>
        /// The five groups are created once and reused: each load clears and refills them, so every
        /// new Rooms collection holds these same instances.
        /// </summary>
        private Group _spaces = new Group("Available spaces", "Free");
        private Group _free = new Group("Available to book", "Free");
        private Group _nonBookable = new Group("Non-bookable but available", "Bookable");
        private Group _bookedButUnused = new Group("Booked but unused", "Partial");
        private Group _notBookedButOccupied = new Group("Used but not booked", "Bookable");

        /// <summary>
        /// Starts true so that the first Appearing loads; the conferenceChanged subscription sets
        /// it again so that the list reloads after a booking.
        /// </summary>
        private bool _shouldReload = true;

        public PronestorViewModel(PronestorService pronestorService)
        {
            _pronestorService = pronestorService;

            TinyPubSub.Subscribe("conferenceChanged", () =>
            {
                _shouldReload = true;
            });
        }

        public ICommand BookRoom
            => new Command(arg =>
            {
                var room = arg as MeetingRoom;

                // The booking page opens only for a bookable room that is not booked right now;
                // any other room opens the info page.
                var shouldBook = !room.IsBooked.Value;

                if (!room.Bookable.Value)
                {
                    shouldBook = false;
                }

                var roomView = Resolver.Resolve(shouldBook ? typeof(BookRoomView) : typeof(RoomInfoView)) as Page;

                // RoomId is set only when the resolved page is bound to a BookRoomViewModel, and
                // setting it starts that view model's room load.
                var viewmodel = roomView.BindingContext as BookRoomViewModel;
                if (viewmodel != null)
                {
                    viewmodel.RoomId = room.Id;
                }

                this.Navigation.PushAsync(roomView);
            });

        /// <summary>
        /// Null when the last completed load listed any room and an empty string when it listed
        /// none; a failed load or one that returned no data leaves it unchanged.
        /// </summary>
        private object _noRoomsAvailable;

        public object NoRoomsAvailable
        {
            get => _noRoomsAvailable;

            set
            {
                if (object.Equals(_noRoomsAvailable, value))
                {
                    return;
                }

                _noRoomsAvailable = value;
                OnPropertyChanged(nameof(NoRoomsAvailable));
            }
        }

        public ICommand Refresh
            => new Command(() => LoadData(true));

        public override void FirstAppear()
        {
            base.FirstAppear();
        }

        public override void Appearing()
        {
            base.Appearing();
            // The flag is cleared right after LoadData is called, because the load itself runs in
            // the background.
            if (_shouldReload)
            {
                LoadData(true);
                _shouldReload = false;
            }
        }

        private void LoadData(bool disableCache = false)
        {
            // The fetch runs on a worker thread, and every change to bound properties and groups
            // is sent back to the main thread.
            Task.Run(async () =>
            {
                Device.BeginInvokeOnMainThread(() => IsBusy = true);

                MeetingRooms allRooms;
                try
                {
                    allRooms = await _pronestorService.GetRoomsAsync(Settings.CurrentPortalName.ToLower());
                }
                catch (Exception e)
                {
                    // A failed call ends the busy state and is shown; the list keeps what it had.
                    Device.BeginInvokeOnMainThread(() => IsBusy = false);
                    await ExceptionHelper.HandleAsync(e, "Sorry, something went wrong");
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A new Rooms collection replaces the old one, so the list rebinds and shows
                    // only the groups added below.
                    Rooms = new ObservableCollection<Group>();
                    _spaces.Clear();
                    _free.Clear();
                    _nonBookable.Clear();
                    _bookedButUnused.Clear();
                    _notBookedButOccupied.Clear();
                    if (allRooms != null && allRooms.Rooms != null)
                    {
                        // When the site cannot be booked through the app, every unoccupied room
                        // goes into one group and the booking categories are skipped.
                        if (!allRooms.CanBook.Value)
                        {
                            var hasRooms = false;
                            // Rooms sort by next start time, latest first, then by title.
                            foreach (var room in allRooms.Rooms.OrderByDescending(d => d.NextStartLocal).ThenBy(d => d.Title))
                            {
                                if (!room.IsOccupied.Value)
                                {
                                    _spaces.Add(room);
                                    hasRooms = true;
                                }
                            }

                            Rooms.Add(_spaces);
                            NoRoomsAvailable = hasRooms ? null : "";
                            IsBusy = false;
                            return;
                        }

                        // Bookable by app
                        foreach (var room in allRooms.Rooms.OrderByDescending(d => d.NextStartLocal).ThenBy(d => d.Title))
                        {
                            // Each room lands in at most one group; occupied non-bookable rooms,
                            // booked rooms that are occupied, and booked rooms without sensors are
                            // not listed at all.
                            if (!room.Bookable.Value)
                            {
                                if (!room.IsOccupied.Value)
                                {
                                    _nonBookable.Add(room);
                                }
                            }
                            else if (room.IsBooked.Value)
                            {
                                if (!room.IsOccupied.Value)
                                {
                                    if (room.HasSensors.Value)
                                    {
                                        _bookedButUnused.Add(room);
                                    }
                                }
                            }
                            else
                            {
                                if (room.IsOccupied.Value)
                                {
                                    _notBookedButOccupied.Add(room);
                                }
                                else
                                {
                                    _free.Add(room);
                                }
                            }
                        }

                        // Groups are added in a fixed order (free, non-bookable, used but not
                        // booked, then booked but unused), and empty ones are left out.
                        var hasSchedule = false;

                        if (_free.Any())
                        {
                            Rooms.Add(_free);
                            hasSchedule = true;
                        }

                        if (_nonBookable.Any())
                        {
                            hasSchedule = true;
                            Rooms.Add(_nonBookable);
                        }

                        if (_notBookedButOccupied.Any())
                        {
                            Rooms.Add(_notBookedButOccupied);
                            hasSchedule = true;
                        }

                        if (_bookedButUnused.Any())
                        {
                            hasSchedule = true;

                            Rooms.Add(_bookedButUnused);
                        }

                        NoRoomsAvailable = hasSchedule ? null : "";
                    }

                    // The busy state ends here even when the fetch returned no data.
                    IsBusy = false;
                });
            });
        }
    }
}
