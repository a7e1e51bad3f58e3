/*
 * Bindable JSON wrapper for one Notifications page. Its setter notifies only when object.Equals
 * sees a different value.
 */
using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class DeliveryNotifications : BasePropertyChange
    {
        Notifications notifications;
        [JsonProperty("notifications")]
        public Notifications Notifications
        {
            get { return notifications; }
            set
            {
                if (object.Equals(notifications, value))
                    return;
                notifications = value;
                RaisePropertyChanged(PropertyNames.Notifications);
            }
        }
    }
}
