using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    /// <summary>
    /// Fields shared by a consignment in the consignment list and in a notification, with the
    /// texts the delivery views bind to.
    /// </summary>
    [Serializable]
    public class ConsignmentBase : BasePropertyChange, IConsignment
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The code shown as barcode for parcels.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("registeredDate")]
        public DateTime RegisteredDate { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("forwarder")]
        public string Forwarder { get; set; }

        [JsonProperty("consignmentNumber")]
        public string ConsignmentNumber { get; set; }

        [JsonProperty("customFields")]
        public object CustomFields { get; set; }

        [JsonProperty("requirePin")]
        public object RequirePin { get; set; }

        [JsonProperty("referenceNumber")]
        public string ReferenceNumber { get; set; }

        [JsonProperty("deliveryLocation")]
        public DeliveryLocation DeliveryLocation { get; set; }

        [JsonProperty("currentLocation")]
        public CurrentLocation CurrentLocation { get; set; }

        public bool IsParcel => string.Equals(Type, "Parcel", StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Glyph of the deliveries module.
        /// </summary>
        public string Icon => "\uE9A4";

        public string PickUpPoint => DeliveryLocation?.Name;

        public string RegisteredDateString => RegisteredDate.ToString("yyyy-MM-dd HH:mm");

        /// <summary>
        /// For example "Parcel at Reception", or only the type without a pick-up point.
        /// </summary>
        public string TitleWithPickup => string.IsNullOrEmpty(PickUpPoint) ? Type : $"{Type} at {PickUpPoint}";

        public virtual bool Archived => string.Equals(Status, "Archived", StringComparison.InvariantCultureIgnoreCase);
    }
}
