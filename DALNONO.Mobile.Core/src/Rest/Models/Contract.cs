/*
 * Holds an Id and Name pair read from JSON fields named exactly Id and Name; Id is null when
 * absent.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class Contract
    {
        [JsonProperty(PropertyName = "Id")]
        public int? Id { get; set; }
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
    }
}
