/*
 * Holds a title and an observable set of parking spot groups for a list screen, with change
 * notices raised on each property set.
 */
using System.Collections.ObjectModel;

namespace DALNONO.Mobile.ViewModels.Parking
{
    public class ParkingListViewModel : ViewModelBase
    {
        private string title = "BLARB";
        /// <summary>
        /// Starts empty, so a binding never sees null until a setter assigns one.
        /// </summary>
        private ObservableCollection<ParkingSpotGroup> parkingSpotGroups = new ObservableCollection<ParkingSpotGroup>();
        public ParkingListViewModel() : base() { }

        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, System.StringComparison.Ordinal)) return;

                title = value;
                TriggerChanged(nameof(Title));
            }
        }

        public ObservableCollection<ParkingSpotGroup> ParkingSpotGroups
        {
            get => parkingSpotGroups;
            set
            {
                // Equals compares collection references, so assigning the same instance raises
                // nothing.
                if (Equals(ParkingSpotGroups, value)) return;

                parkingSpotGroups = value;
                TriggerChanged(nameof(ParkingSpotGroups));
            }
        }

        public override System.Threading.Tasks.Task AppearingAsync()
        {
            // Raises notices for both properties each time the page appears, so bindings re-read
            // the current values, and then defers to the base.
            TriggerChanged(nameof(Title));
            TriggerChanged(nameof(ParkingSpotGroups));
            return base.AppearingAsync();
        }
    }
}
