/*
 * Bindable JSON model for a page of notifications: a total count and a list of NotificationBase
 * items. Each setter notifies only on a change.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class DeliveryItemNotifications : BasePropertyChange
    {
       long totalCount;
       [JsonProperty("totalCount")]
        public long TotalCount
        {
            get { return totalCount; }
            set
            {
                if (totalCount == value)
                    return;
                totalCount = value;
                RaisePropertyChanged(PropertyNames.TotalCount);
            }
        }

        List<NotificationBase> _items;
        [JsonProperty("items")]
        public List<NotificationBase> Items
        {
            get { return _items; }
            set
            {
                // Compares list references, so adding to or removing from the same list raises
                // nothing. Only assigning a different list notifies.
                if (this.Items == value)
                    return;
                _items = value;
                RaisePropertyChanged(PropertyNames.Items);
            }
        }
    }
}
