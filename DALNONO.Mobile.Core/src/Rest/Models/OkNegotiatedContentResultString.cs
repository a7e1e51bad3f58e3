/*
 * Negotiated OK result whose Content is a plain string. Properties are filled through
 * JsonProperty-marked private setters or through the constructor, and each argument defaults to
 * null. ContentNegotiator and Request are kept as untyped objects.
 */
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;
using System.Net.Http.Formatting;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class OkNegotiatedContentResultString
    {
        /// <summary>
        /// Json.NET constructs through this empty overload when it deserializes.
        /// </summary>
        public OkNegotiatedContentResultString() { }
        public OkNegotiatedContentResultString(string content = null, object contentNegotiator = null, object request = null, IList<MediaTypeFormatter> formatters = null)
        {
            Content = content;
            ContentNegotiator = contentNegotiator;
            Request = request;
            Formatters = formatters;
        }

        /// <summary>
        /// Holds the raw text payload; it is null if the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "Content")]
        public string Content { get; private set; }
        [JsonProperty(PropertyName = "ContentNegotiator")]
        public object ContentNegotiator { get; private set; }
        [JsonProperty(PropertyName = "Request")]
        public object Request { get; private set; }
        [JsonProperty(PropertyName = "Formatters")]
        public IList<MediaTypeFormatter> Formatters { get; private set; }
    }
}
