/*
 * One page of a user's service requests, split into open and closed lists. Each list has its own
 * has-more flag and current page number, so the two lists page independently.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class ServiceRequestsEntity
    {

        public ServiceRequestsEntity() { }
        /// <summary>
        /// Flags default to false, meaning no further pages unless stated.
        /// </summary>
        public ServiceRequestsEntity(bool isMoreOpenServiceReuest = false, bool isMoreCloseServiceReuest = false, string currentOpenPageNumber = null, string currentClosedPageNumber = null, List<ServiceRequestEntity> closedServiceReuests = null, List<ServiceRequestEntity> openServiceReuests = null)
        {
            IsMoreOpenServiceReuest = isMoreOpenServiceReuest;
            IsMoreCloseServiceReuest = isMoreCloseServiceReuest;
            CurrentOpenPageNumber = currentOpenPageNumber;
            CurrentClosedPageNumber = currentClosedPageNumber;
            ClosedServiceReuests = closedServiceReuests;
            OpenServiceReuests = openServiceReuests;
        }

        /// <summary>
        /// True when more open requests exist beyond CurrentOpenPageNumber. The key is spelled
        /// exactly as the backend sends it.
        /// </summary>
        [JsonProperty(PropertyName = "IsMoreOpenServiceReuest")]
        public bool IsMoreOpenServiceReuest { get; set; }
        [JsonProperty(PropertyName = "IsMoreCloseServiceReuest")]
        public bool IsMoreCloseServiceReuest { get; set; }
        /// <summary>
        /// The page number is text, so callers convert it before incrementing.
        /// </summary>
        [JsonProperty(PropertyName = "CurrentOpenPageNumber")]
        public string CurrentOpenPageNumber { get; set; }
        [JsonProperty(PropertyName = "CurrentClosedPageNumber")]
        public string CurrentClosedPageNumber { get; set; }
        /// <summary>
        /// Null when the JSON omits the list, not empty.
        /// </summary>
        [JsonProperty(PropertyName = "ClosedServiceReuests")]
        public List<ServiceRequestEntity> ClosedServiceReuests { get; set; }
        [JsonProperty(PropertyName = "OpenServiceReuests")]
        public List<ServiceRequestEntity> OpenServiceReuests { get; set; }
    }
}
