/*
 * Carries one portal as read from JSON under camelCase names, plus three values that JsonIgnore
 * keeps out of both reading and writing. Coordinates and colors stay strings exactly as the
 * service sends them.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A portal offered for an onboarding code or a signed-in user, with its branding. Distance,
    /// DistanceString and IsSelected are set by the portal list.
    /// </summary>
    public class PortalCodeObjItem : IPortalSettings, IBrandingColors, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        [JsonProperty("portalCode")]
        public string PortalCode { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Latitude and longitude arrive as text, and a missing field leaves null.
        /// </summary>
        [JsonProperty("locationLatitude")]
        public string LocationLatitude { get; set; }
        [JsonProperty("locationLongitude")]
        public string LocationLongitude { get; set; }
        [JsonProperty("logoImageUrl")]
        public string LogoImageUrl { get; set; }
        [JsonProperty("backgroundImageUrl")]
        public string BackgroundImageUrl { get; set; }
        [JsonProperty("primaryColor")]
        public string PrimaryColor { get; set; }
        [JsonProperty("secondaryColorFirst")]
        public string SecondaryColorFirst { get; set; }
        [JsonProperty("secondaryColorSecond")]
        public string SecondaryColorSecond { get; set; }

        /// <summary>
        /// These stay 0, null and false until set, since JSON never fills them.
        /// </summary>
        [JsonIgnore]
        public double Distance { get; set; }
        [JsonIgnore]
        public string DistanceString { get; set; }
        [JsonIgnore]
        public bool IsSelected { get; set; }
    }
}
