/*
 * Bindable JSON model for a location with an id and name. Each setter stores the value and calls
 * RaisePropertyChanged only when it differs from the stored one.
 */
using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class CurrentLocation : BasePropertyChange
    {
        long id;
        [JsonProperty("id")]
        public long Id
        {
            get { return id; }
            set
            {
                if (id == value)
                    return;
                id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        string name;
        [JsonProperty("name")]
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                RaisePropertyChanged(PropertyNames.Name);
            }
        }
    }
}
