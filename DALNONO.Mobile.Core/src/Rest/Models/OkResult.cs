/*
 * Bare success result carrying only an untyped Request, which is set through the constructor or by
 * Json.NET.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class OkResult
    {
        public OkResult() { }
        public OkResult(object request = null)
        {
            Request = request;
        }

        [JsonProperty(PropertyName = "Request")]
        public object Request { get; private set; }
    }
}
