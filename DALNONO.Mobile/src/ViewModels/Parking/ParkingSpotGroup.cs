/*
 * An observable collection of parking spots that carries a group name and a derived count of free
 * places, for use as one group in a grouped list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DALNONO.Mobile.Core.Services;

namespace DALNONO.Mobile.ViewModels.Parking
{
    public class ParkingSpotGroup : ObservableCollection<ParkingSpot>
    {
        private string name;

        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                // Label is derived from Name, so both notices are raised together.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Label"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
            }
        }

        /// <summary>
        /// Total Capacity minus total Value over all spots. For example, capacities 10 and 20 with
        /// values 4 and 6 give 30 − 10 = 20. An empty group gives 0.
        /// </summary>
        public int Available => this.Sum(p => p.Capacity) - this.Sum(p => p.Value);

        /// <summary>
        /// Never null; a missing name shows as an empty string.
        /// </summary>
        public string Label => Name ?? "";

        /// <summary>
        /// Appends the spots in their order.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<ParkingSpot> spots)
        {
            foreach (var spot in spots)
            {
                // Each Add raises its own collection change.
                Add(spot);
            }
        }
    }
}
