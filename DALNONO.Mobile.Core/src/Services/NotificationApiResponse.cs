/*
 * Pairs a boolean value sent as JSON with a response holding app and email notification settings.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    public class NotificationVariables
    {
        [JsonProperty(PropertyName = "value")]
        public bool Value { get; set; }
    }

    public class NotificationResponse
    {
        /// <summary>
        /// Typed as object, so callers must check the runtime type of whatever JSON value arrives.
        /// </summary>
        [JsonProperty(PropertyName = "notifyByApp")]
        public object NotifyByApp { get; set; }

        [JsonProperty(PropertyName = "notifyByEmail")]
        public object NotifyByEmail { get; set; }
    }
}
