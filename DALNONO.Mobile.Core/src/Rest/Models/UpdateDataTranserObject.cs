/*
 * Payload for posting an update. It has no JsonProperty attributes, so Json.NET writes each
 * property under its exact lowercase-first name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class UpdateDataTranserObject
    {
        public string updateMainText { get; set; }
        public string updateMediaUrl { get; set; }
        public string authorName { get; set; }
        public string idStoreAuthorId { get; set; }
        public string firebaseUserId { get; set; }
        public string updateSource { get; set; }
        public bool mediaIsImage { get; set; }
        /// <summary>
        /// Maps each share target to whether the update goes there.
        /// </summary>
        public Dictionary<string, bool> shareTo { get; set; }
    }
}
