/*
 * Bindable JSON model for a delivery location. Each setter returns early when the new value equals
 * the stored one. Otherwise it stores the value and calls RaisePropertyChanged with the matching
 * name, so bindings hear only real changes.
 */
using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class DeliveryLocation : BasePropertyChange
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

        string description;
        [JsonProperty("description")]
        public string Description
        {
            get { return description; }
            set
            {
                // Ordinal comparison, so "A" and "a" differ and a case-only change notifies. Null
                // equals only null.
                if (string.Equals(description, value, StringComparison.Ordinal))
                    return;
                description = value;
                RaisePropertyChanged(PropertyNames.Description);
            }
        }

        string referenceId;
        [JsonProperty("referenceId")]
        public string ReferenceId
        {
            get { return referenceId; }
            set
            {
                if (string.Equals(referenceId, value, StringComparison.Ordinal))
                    return;
                referenceId = value;
                RaisePropertyChanged(PropertyNames.ReferenceId);
            }
        }

        /// <summary>
        /// RequiredPin and EnablePinCodes are typed object, so they keep whatever value the JSON
        /// deserializer creates for these fields. object.Equals handles null on either side.
        /// </summary>
        object requiredPin;
        [JsonProperty("requiredPin")]
        public object RequiredPin
        {
            get { return requiredPin; }
            set
            {
                if (object.Equals(requiredPin, value))
                    return;
                requiredPin = value;
                RaisePropertyChanged(PropertyNames.RequiredPin);
            }
        }

        object enablePinCodes;
        [JsonProperty("enablePinCodes")]
        public object EnablePinCodes
        {
            get { return enablePinCodes; }
            set
            {
                if (object.Equals(enablePinCodes, value))
                    return;
                enablePinCodes = value;
                RaisePropertyChanged(PropertyNames.EnablePinCodes);
            }
        }

        string name;
        [JsonProperty("name")]
        public string Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                    return;
                name = value;
                RaisePropertyChanged(PropertyNames.Name);
            }
        }
    }
}
