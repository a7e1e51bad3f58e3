/*
 * Maps one charger's JSON status record onto properties whose JSON names match the C# names, and
 * derives its availability from the plug flag alone.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.ChargerModels
{
    public class ChargerStatus
    {
        [JsonProperty("ChargerId")]
        public string ChargerId { get; set; }

        [JsonProperty("PartnerId")]
        public string PartnerId { get; set; }

        [JsonProperty("SiteId")]
        public string SiteId { get; set; }

        [JsonProperty("StationGuid")]
        public string StationGuid { get; set; }

        [JsonProperty("ChargerNumber")]
        public string ChargerNumber { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("IsPlugged")]
        public bool IsPlugged { get; set; }

        /// <summary>
        /// Availability depends only on IsPlugged and ignores the Status text, so a plugged charger
        /// reads as unavailable whatever Status says.
        /// </summary>
        public bool IsAvailable => !IsPlugged;
    }
}
