/*
 * Generic envelope for API replies: status, error text and error code beside a payload
 * deserialized into the reference type T.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALNONO.Mobile.Core.Services
{
    internal class ServiceResponse<T> where T : class
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("errorcode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Stays null when the JSON has no "data" key.
        /// </summary>
        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
