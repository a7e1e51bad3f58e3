/*
 * Bindable JSON wrapper for one Consignments object. Its setter uses object.Equals and notifies
 * only when the value differs.
 */
using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class Deliveries : BasePropertyChange
    {
        Consignments consignments;
        [JsonProperty("consignments")]
        public Consignments Consignments
        {
            get { return consignments; }
            set
            {
                if (object.Equals(consignments, value))
                    return;
                consignments = value;
                RaisePropertyChanged(PropertyNames.Consignments);
            }
        }
    }
}
