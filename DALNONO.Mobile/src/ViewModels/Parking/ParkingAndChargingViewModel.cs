/*
 * Runs a map screen that shows either charger sections as polygons or parking spots as pins. On
 * appearing, or from a refresh command, UpdateChargerStatus fetches the status of site "2" from
 * the charger service and then the parking spot list. From these it fills the sections, polygons,
 * pins and list command. While IsRefreshing is true, any further refresh that is not a
 * pull-to-refresh does nothing. Pins is empty whenever polygons are shown, while PinsiOS always
 * exposes the current pins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Commands;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.ViewModels.Parking
{
    public class ParkingAndChargingViewModel : ViewModelBase
    {
        private readonly ChargerService chargerService;
        private readonly IFindParking findParking;
        /// <summary>
        /// UpdateChargerStatus replaces this list on each fetch without going through a setter, so
        /// the Pins and PinsiOS notices are raised by hand there.
        /// </summary>
        private List<Pin> pins = new List<Pin>();

        /// <summary>
        /// Kept from the last fetch so ListParkingCommand can be built from both results.
        /// </summary>
        private SiteChargerStatus chargerStatus;
        private IEnumerable<ParkingSpot> parkingspots;
        /// <summary>
        /// Only used to format UpdatedText.
        /// </summary>
        private DateTime lastUpdated;
        private string updatedText;

        /// <summary>
        /// Starts true, so the polygon view is the default and Pins begins empty.
        /// </summary>
        private bool isPolygons = true;
        private bool isRefreshing;
        private string siteName;
        private List<SiteSectionChargerStatus> sections = new List<SiteSectionChargerStatus>();
        private List<Polygon> polygons = new List<Polygon>();

        private Position center;
        private string imageUrl;
        private float zoom = 16.0f;
        private ICommand listViewCommand;

        public ParkingAndChargingViewModel(ChargerService chargerService, IFindParking findParking) : base()
        {
            this.chargerService = chargerService;
            this.findParking = findParking;
        }

        /// <summary>
        /// Returns a fresh empty list on every get while IsPolygons is true, so the map gets no
        /// pins in polygon mode.
        /// </summary>
        public List<Pin> Pins => IsPolygons
            ? new List<Pin>()
            : pins;

        public List<Pin> PinsiOS => pins;

        public bool IsPolygons
        {
            get => isPolygons;
            set
            {
                if (isPolygons == value) return;
                isPolygons = value;
                // Pins and NotPolygon are derived from IsPolygons, so their notices are raised
                // with it.
                TriggerChanged(nameof(Pins));
                TriggerChanged(nameof(NotPolygon));
                TriggerChanged(nameof(IsPolygons));
            }
        }

        public bool NotPolygon => !IsPolygons;

        public string UpdatedText
        {
            get => updatedText;
            set
            {
                if (string.Equals(updatedText, value, StringComparison.Ordinal)) return;

                updatedText = value;
                TriggerChanged(nameof(UpdatedText));
            }
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                if (isRefreshing == value) return;

                isRefreshing = value;
                TriggerChanged(nameof(IsRefreshing));
            }
        }

        public string SiteName
        {
            get => siteName;
            set
            {
                if (string.Equals(siteName, value, StringComparison.Ordinal)) return;

                siteName = value;
                TriggerChanged(nameof(SiteName));
            }
        }

        public List<SiteSectionChargerStatus> Sections
        {
            get => sections;
            set
            {
                // Equals compares list references here, so a new list with the same contents still
                // raises a change.
                if (Equals(Sections, value)) return;

                sections = value;
                TriggerChanged(nameof(Sections));
            }
        }
        public List<Polygon> Polygons
        {
            get => polygons;
            set
            {
                if (Equals(Polygons, value)) return;

                polygons = value;
                TriggerChanged(nameof(Polygons));
            }
        }
        public Position Center
        {
            get => center;
            set
            {
                if (center == value) return;

                center = value;
                TriggerChanged(nameof(Center));
            }
        }

        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                if (string.Equals(imageUrl, value, StringComparison.Ordinal)) return;

                imageUrl = value;
                TriggerChanged(nameof(ImageUrl));
            }
        }

        public float Zoom
        {
            get => zoom;
            set
            {
                if (zoom == value) return;

                zoom = value;
                TriggerChanged(nameof(Zoom));
            }
        }

        public ICommand ListViewCommand
        {
            get => listViewCommand;
            set
            {
                if (Equals(listViewCommand, value)) return;

                listViewCommand = value;
                TriggerChanged(nameof(ListViewCommand));
            }
        }

        /// <summary>
        /// Builds a new Command on every get. It runs a non-pull refresh, which is skipped while
        /// IsRefreshing is already true.
        /// </summary>
        public ICommand RefreshStatus =>
            new Command(async () => { await RefreshAsync(); });

        /// <summary>
        /// Only string parameters act. Exactly "charging stations" selects polygons and any other
        /// string selects pins. For example, "Parking" sets IsPolygons false and tracks "parking
        /// map". Pins and PinsiOS are raised again even when the mode does not change.
        /// </summary>
        public ICommand ChangeViewCommand =>
            new Command<object>(e =>
            {
                if (e is string s)
                {
                    IsPolygons = s == "charging stations";
                    TrackingHelper.TrackViewEvent($"{s.ToLower()} map");
                    TriggerChanged("Pins");
                    TriggerChanged("PinsiOS");
                }
            });

        /// <summary>
        /// Passes isPullToRefresh so the update runs even while IsRefreshing is still true.
        /// </summary>
        public ICommand RefreshCommand =>
            new Command<object>(async (_) => { await RefreshAsync(isPullToRefresh: true); });

        /// <summary>
        /// The refresh commands' update: a failure resets IsRefreshing and is shown.
        /// </summary>
        private async Task RefreshAsync(bool isPullToRefresh = false)
        {
            try
            {
                await UpdateChargerStatus(isPullToRefresh: isPullToRefresh);
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                await ExceptionHelper.HandleAsync(ex, "Sorry, something went wrong");
            }
        }

        /// <summary>
        /// Passes loading false, so IsRefreshing stays false during the first load. Center is set
        /// only if the load succeeds, and any exception is swallowed without a message.
        /// </summary>
        public override async Task AppearingAsync()
        {
            try
            {
                await UpdateChargerStatus(false);
                Center = new Position(59.40354, 17.9537);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The guard lets a call through when no refresh is running or when it is a
        /// pull-to-refresh. IsRefreshing then takes the value of loading: true from the commands,
        /// false from AppearingAsync.
        /// </summary>
        private async Task UpdateChargerStatus(bool loading = true, bool isPullToRefresh = false)
        {
            if (!IsRefreshing || isPullToRefresh)
            {
                IsRefreshing = loading;
                lastUpdated = DateTime.Now;
                // The time is stamped before the fetch, so the text changes even if the fetch
                // later throws.
                UpdatedText = "Updated: " + lastUpdated.ToShortTimeString();

                chargerStatus = await chargerService.GetSiteStatus("2");
                Sections = chargerStatus.Sections;
                SiteName = chargerStatus.SiteName;
                ImageUrl = chargerStatus.MapUrl;
                // One polygon per section, in section order.
                Polygons = Sections
                    .Select(d => d.ToPolygon())
                    .ToList();

                parkingspots = await findParking.List();

                // The spots pass through MapExtensions.MergeOnHouse before each result becomes a
                // pin.
                pins = MapExtensions.MergeOnHouse(parkingspots)
                    .Select(d => d.ToPin())
                    .ToList();
                    
                // The pins field was assigned directly, so the bindings are told here.
                TriggerChanged(nameof(Pins));
                TriggerChanged(nameof(PinsiOS));
                // A new command is made on every refresh so it holds the latest spots and status.
                ListViewCommand = new ListParkingCommand(this, parkingspots, chargerStatus);

                // Not reached if a fetch throws; the refresh commands then reset IsRefreshing.
                IsRefreshing = false;
            }
        }
    }
}
