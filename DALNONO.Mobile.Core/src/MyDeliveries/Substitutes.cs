/*
 * Plain JSON shapes for substitute users. SubstitutesQueryResult reads the "serviceUsers" field
 * into Substitutes, which holds the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class Substitutes
    {
        [JsonProperty("items")]
        public List<SubstituteUser> Items { get; set; }
    }
    
    [Serializable]
    public class SubstitutesQueryResult 
    {
        [JsonProperty("serviceUsers")]
        public Substitutes Result { get; set; }
    }

    [Serializable]
    public class SubstituteUser
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }
        /// <summary>
        /// Joins with one space and no trimming, so FirstName "A" with a null LastName gives "A ".
        /// </summary>
        public string Name => $"{FirstName} {LastName}";
    }
}
