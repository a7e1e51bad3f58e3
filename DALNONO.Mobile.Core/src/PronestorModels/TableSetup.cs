using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.PronestorModels
{
    /// <summary>
    /// A furniture setup a room can be booked with.
    /// </summary>
    public class TableSetup
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }
    }
}
