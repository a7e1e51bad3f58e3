/*
 * Request body for a push send: a tag expression selecting recipients plus the message text,
 * serialized under lowercase keys.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class PushApiRequest
    {
        public PushApiRequest() { }
        public PushApiRequest(string tagExpression = null, string message = null)
        {
            TagExpression = tagExpression;
            Message = message;
        }

        /// <summary>
        /// These lowercase names are what the push endpoint reads, so they must not be changed to
        /// match the C# casing.
        /// </summary>
        [JsonProperty(PropertyName = "tagExpression")]
        public string TagExpression { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
