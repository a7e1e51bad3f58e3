/*
 * Receives a booking call's JSON reply, with status, booking identifier, error text and error code
 * each read from a fixed JSON key.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    public class BookingResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// BookingId is filled from the JSON key named in the attribute, not from its property
        /// name.
        /// </summary>
        [JsonProperty("bokningsid")]
        public string BookingId { get; set; }
        [JsonProperty("error")]
        public string Error { get; set; }
        [JsonProperty("errorcode")]
        public string ErrorCode { get; set; }
    }
}
