/*
 * Keyed text resource as stored by the backend, with its id, lookup key, content and the MIME type
 * of that content.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class TextEntity
    {
        public TextEntity() { }
        public TextEntity(string id = null, string key = null, string data = null, string mimeType = null)
        {
            Id = id;
            Key = key;
            Data = data;
            MimeType = mimeType;
        }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "Key")]
        public string Key { get; set; }
        [JsonProperty(PropertyName = "Data")]
        public string Data { get; set; }
        /// <summary>
        /// Describes the format of Data, so both should be read together.
        /// </summary>
        [JsonProperty(PropertyName = "MimeType")]
        public string MimeType { get; set; }
    }
}
