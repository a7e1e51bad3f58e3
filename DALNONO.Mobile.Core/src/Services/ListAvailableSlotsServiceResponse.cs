/*
 * Wraps the JSON reply that lists available slots, read from its "posts" array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    internal class ListAvailableSlotsServiceResponse
    {
        [JsonProperty("posts")]
        public IEnumerable<ServiceSlot> Posts { get; set; }
    }
}
