/*
 * Builds a grouped list for the parking-and-charging screen and pushes it as a new page on the
 * owning view model's navigation stack. The string parameter picks the mode: "Garage" groups the
 * parking spots by name, and anything else, including a null or non-string parameter, summarises
 * charger sections instead. The chosen string also becomes the page title.
 */
using DALNONO.Mobile.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DALNONO.Mobile.Commands
{
    class ListParkingCommand : BaseCommand
    {
        private readonly ViewModels.Parking.ParkingAndChargingViewModel vm;
        /// <summary>
        /// CanExecute requires both data sources to be non-null, and Execute reads them without
        /// checking again.
        /// </summary>
        private readonly IEnumerable<ParkingSpot> parkingspots;
        private readonly SiteChargerStatus chargerStatus;

        public ListParkingCommand(ViewModels.Parking.ParkingAndChargingViewModel vm, IEnumerable<ParkingSpot> parkingspots, SiteChargerStatus chargerStatus)
        {
            this.vm = vm;
            this.parkingspots = parkingspots;
            this.chargerStatus = chargerStatus;
        }
        public override void Execute(object parameter)
        {
            ObservableCollection<ViewModels.Parking.ParkingSpotGroup> groups = new ObservableCollection<ViewModels.Parking.ParkingSpotGroup>();
            string selectionType = string.Empty;
            var selection = parameter as string;
            if (selection != null)
                selectionType = selection;
            TrackingHelper.TrackViewEvent("parking or charging list", new Dictionary<string, string>() { 
            {"Selection",selectionType } 
            });
            if(selectionType == "Garage")
            {
                // Groups keep the order in which each distinct name first appears, and each group
                // receives every spot with that name.
                foreach (var name in parkingspots.Select(d => d.Name).Distinct())
                {
                    var group = new ViewModels.Parking.ParkingSpotGroup() { Name = name };
                    group.AddRange(parkingspots.Where(p => p.Name == name));
                    groups.Add(group);
                }
            }
            else // chargers
            {
                // Section names are de-duplicated and sorted, so sections sharing a name merge
                // into one group with one row per section.
                foreach(var name in chargerStatus.Sections.Select(s=>s.SectionName).Distinct().OrderBy(p=>p))
                {
                    var group = new ViewModels.Parking.ParkingSpotGroup() { Name = name };
                    foreach (var section in chargerStatus.Sections.Where(s => s.SectionName == name))
                    {
                        var chargers = section.Chargers.Count();
                        // Each section becomes one row where Capacity is its charger count and
                        // Value the number of chargers not available; a section of 4 chargers with
                        // 1 in use gives Capacity 4, Value 1.
                        var taken = section.Chargers.Where(charger => !charger.IsAvailable).Count();

                        group.Add(new ParkingSpot() { Description = $"Chargers", Capacity = chargers, Value = taken });
                    }
                    groups.Add(group);
                }
            }
            var page = new Views.Parking.ParkingListView(new ViewModels.Parking.ParkingListViewModel() { Title = selectionType, ParkingSpotGroups = groups });
            vm.Navigation.PushAsync(page);
        }
        public override bool CanExecute(object parameter)
        {
            return parkingspots != null && chargerStatus != null;
        }
    }
}
