/*
 * Push call result whose Success is null when the JSON omits "success".
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class PushApiResponse
    {
        public PushApiResponse() { }
        public PushApiResponse(bool? success = null)
        {
            Success = success;
        }

        [JsonProperty(PropertyName = "success")]
        public bool? Success { get; set; }
    }
}
