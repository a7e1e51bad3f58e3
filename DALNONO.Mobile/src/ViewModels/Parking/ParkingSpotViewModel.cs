/*
 * UpdateParkingspots runs on appearing or from RefreshStatus. It fetches the charger sections of
 * site "2" and the parking spots, then turns the spots into garage pins, and ShowView hands the
 * active layer to the map. ChangeViewCommand toggles IsPolygon, whose setter calls ShowView again,
 * so switching views reuses the last fetched data without fetching again. No flag guards against
 * overlapping refreshes, so each call runs in full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Commands;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.ViewModels.Parking
{
    /// <summary>
    /// Map of parking spots, or of the charger sections drawn as polygons, one of the two at a time.
    /// </summary>
    public class ParkingSpotViewModel : ViewModelBase
    {
        private readonly IFindParking findParking;
        private readonly ChargerService chargerService;
        private string updatedText;
        private string siteName;
        private Position center;
        /// <summary>
        /// The sections from the last fetch; ShowView rebuilds the polygons from them.
        /// </summary>
        private List<SiteSectionChargerStatus> sections = new List<SiteSectionChargerStatus>();
        private List<Polygon> polygons = new List<Polygon>();
        private List<Pin> pins = new List<Pin>();
        private float zoom = 16.0f;
        /// <summary>
        /// Starts false, so the pin view is shown first.
        /// </summary>
        private bool isPolygon;
        /// <summary>
        /// Every pin from the last fetch; Pins is set either to this list or to an empty one.
        /// </summary>
        private List<Pin> garagePins = new List<Pin>();

        public ParkingSpotViewModel(IFindParking findParking, ChargerService chargerService) : base()
        {
            this.findParking = findParking;
            this.chargerService = chargerService;
        }

        /// <summary>
        /// Unlike AppearingAsync, failures here are shown to the user.
        /// </summary>
        public ICommand RefreshStatus =>
            new Command(async () =>
            {
                try
                {
                    await UpdateParkingspots();
                }
                catch (Exception ex)
                {
                    await ExceptionHelper.HandleAsync(ex, "Sorry, something went wrong");
                }
            });

        public ICommand ChangeViewCommand =>
            new Command(() => IsPolygon = !IsPolygon);

        public bool IsPolygon
        {
            get => isPolygon;
            set
            {
                if (isPolygon == value) return;

                isPolygon = value;
                // ShowView runs before the IsPolygon notice, so Pins and Polygons are already
                // switched when the mode change is announced.
                ShowView();
                TriggerChanged(nameof(IsPolygon));
            }
        }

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

        public List<Pin> Pins
        {
            get => pins;
            set
            {
                // Equals compares references, so assigning garagePins again when it is already set
                // raises nothing.
                if (Equals(Pins, value)) return;

                pins = value;
                TriggerChanged(nameof(Pins));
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

        public Position Center
        {
            get => center;
            // The setter is private; only AppearingAsync sets the center, and only after a
            // successful load.
            private set
            {
                if (center == value) return;

                center = value;
                TriggerChanged(nameof(Center));
            }
        }

        /// <summary>
        /// Errors are swallowed here, so a failed load leaves the map empty with no message.
        /// </summary>
        public override async Task AppearingAsync()
        {
            try
            {
                await UpdateParkingspots();
                Center = new Position(59.40354, 17.9537);
            }
            catch (Exception)
            {
            }
        }

        private async Task UpdateParkingspots()
        {
            // The time is stamped before the fetches, so the text changes even when a fetch
            // throws.
            UpdatedText = "Updated: " + DateTime.Now.ToShortTimeString();

            // Only the sections are taken from the site status.
            Sections = (await chargerService.GetSiteStatus("2")).Sections;

            var parkingspots = await findParking.List();

            // Assigned to the field directly, so nothing is notified until ShowView sets Pins.
            garagePins = MapExtensions.MergeOnHouse(parkingspots)
                .Select(d => d.ToPin())
                .ToList();
            ShowView();
        }

        /// <summary>
        /// Hands the map either the charger sections or the garage pins, and an empty list for the
        /// other; assigning a new list always raises a change, since equality is by reference.
        /// </summary>
        private void ShowView()
        {
            Pins = IsPolygon ? new List<Pin>() : garagePins;
            // Rebuilds one polygon per section on every call. For example, switching to polygons
            // with 3 sections gives 3 polygons and an empty Pins list.
            Polygons = IsPolygon ? Sections.Select(d => d.ToPolygon()).ToList() : new List<Polygon>();
        }
    }
}
