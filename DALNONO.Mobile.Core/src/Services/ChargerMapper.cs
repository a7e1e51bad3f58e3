/*
 * Groups charger status readings into the sections of a site for display. MapChargers matches each
 * charger to a section through the Mappings table. Each section then derives availability counts
 * and a status text from its own Chargers list.
 */
using DALNONO.Mobile.Core.ChargerModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALNONO.Mobile.Core.Services
{
    /// <summary>
    /// Table row linking a charger's id to the Id of the section it belongs to.
    /// </summary>
    public class ChargerToHouseMapping
    {
        public string ChargerId { get; set; }
        public int SectionId { get; set; }
    }

    public class SiteChargerStatus
    {
        /// <summary>
        /// A charger is skipped when no mapping matches its StationGuid or when the mapped section
        /// is missing. Nothing is cleared first, so calling this twice adds the same chargers
        /// again.
        /// </summary>
        public void MapChargers( List<ChargerStatus> chargers )
        {
            foreach( var charger in chargers)
            {
                 // Comparison ignores case, so "AB12" matches "ab12". A mapping with a null
                 // ChargerId makes Equals throw.
                 var mapping = Mappings.FirstOrDefault(d => d.ChargerId.Equals(charger.StationGuid, StringComparison.InvariantCultureIgnoreCase));
                if(null != mapping)
                {
                    // Takes the first section with that Id; any duplicate Ids after it never
                    // receive chargers.
                    var section = Sections.FirstOrDefault(d => d.Id.Equals(mapping.SectionId));
                    if(null != section)
                    {
                        section.Chargers.Add(charger);
                    }
                }
            }
        }

        public string SiteName { get; set; }
        public string MapUrl { get; set; }

        /// <summary>
        /// Initialized empty so MapChargers works before any mappings are added.
        /// </summary>
        public List<ChargerToHouseMapping> Mappings { get; set; } = new List<ChargerToHouseMapping>();
        public List<SiteSectionChargerStatus> Sections { get; set; } = new List<SiteSectionChargerStatus>();
    }

    public class SiteSectionChargerStatus
    {
        public int Id { get; set; }

        public string SectionName { get; set; }

        public string SectionImageUrl { get; set; }

        /// <summary>
        /// False for a section with no chargers.
        /// </summary>
        public bool HasAvailabelCharger => Chargers.Any(d => d.IsAvailable);

        public List<GeoPoints> Points { get; set; }

        /// <summary>
        /// Counts chargers whose IsAvailable is false.
        /// </summary>
        public int NoFree => Chargers.Count(d => !d.IsAvailable);

        /// <summary>
        /// Total minus NoFree gives the available count. For example, 5 chargers with 2 unavailable
        /// produce "3 free".
        /// </summary>
        public string StatusText => string.Format("{0} free", Chargers.Count - NoFree);

        /// <summary>
        /// Filled by SiteChargerStatus.MapChargers rather than at construction.
        /// </summary>
        public List<ChargerStatus> Chargers { get; set; } = new List<ChargerStatus>();
    }
}
