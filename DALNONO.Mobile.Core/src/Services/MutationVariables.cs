/*
 * Variable objects serialized to JSON: one carries an id, the other a service user id and a
 * substitute's user id.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    public class ArchiveVariables
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }
    }
    public class SubVariables
    {
        [JsonProperty(PropertyName = "serviceUserId")]
        public long ServiceUserId { get; set; }

        /// <summary>
        /// SubstituteId is written under the JSON name "userId".
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public long SubstituteId { get; set; }
    }
}
