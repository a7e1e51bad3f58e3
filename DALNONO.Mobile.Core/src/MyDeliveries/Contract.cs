using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    /// <summary>
    /// The contract of a service user, with some of its service users.
    /// </summary>
    [Serializable]
    public class Contract
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("serviceUsers")]
        public Substitutes ServiceUsers { get; set; }
    }
}
