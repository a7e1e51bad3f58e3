using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.PronestorModels
{
    /// <summary>
    /// Kind of a room resource; ids 16 and 17 are meeting rooms.
    /// </summary>
    public class Category
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }
    }
}
