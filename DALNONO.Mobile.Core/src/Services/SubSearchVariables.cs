/*
 * Holds the $id and $query variables of the substitute search, serialized under the lowercase
 * names that query declares.
 */
using Newtonsoft.Json;
namespace DALNONO.Mobile.Core.Services
{
    public class SubSearchVariables
    {
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("query")]
        public string Query { get; set; }
    }
}
