/*
 * Category of a service point, with a nullable flag for whether points of this type may have child
 * points.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class ServicePointType
    {
        public ServicePointType() { }
        public ServicePointType(int? id = null, string name = null, bool? canHaveChildren = null)
        {
            Id = id;
            Name = name;
            CanHaveChildren = canHaveChildren;
        }

        [JsonProperty(PropertyName = "Id")]
        public int? Id { get; set; }
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
        /// <summary>
        /// Null means the JSON did not say, which is distinct from false.
        /// </summary>
        [JsonProperty(PropertyName = "CanHaveChildren")]
        public bool? CanHaveChildren { get; set; }
    }
}
