using Newtonsoft.Json;
using System;
using System.Linq;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    /// <summary>
    /// A consignment of the consignment list, with its receiver and notifications.
    /// </summary>
    [Serializable]
    public class ConsignmentsItem : ConsignmentBase
    {
        [JsonProperty("notifications")]
        public DeliveryItemNotifications Notifications { get; set; }

        [JsonProperty("receiverUser")]
        public User ReceiverUser { get; set; }

        /// <summary>
        /// Archived once all its notifications are archived.
        /// </summary>
        public override bool Archived => Notifications?.Items?.Count > 0 ? Notifications.Items.All(n => n.Archived) : base.Archived;
    }
}
