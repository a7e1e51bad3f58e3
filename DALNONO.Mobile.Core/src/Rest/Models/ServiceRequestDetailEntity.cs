/*
 * Full detail of one service request as returned by the backend, including the location, the
 * reporter's contact fields and the work log comments. Dates stay as raw strings. No conversion
 * happens in this type, unlike ServiceRequestEntity, which adds parsed and relative-date views.
 * Every property can be set after construction, and all constructor arguments default to null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class ServiceRequestDetailEntity
    {
        public ServiceRequestDetailEntity() { }
        /// <summary>
        /// Parameter order matters only to positional callers; Json.NET binds by the JsonProperty
        /// names, not by this order.
        /// </summary>
        public ServiceRequestDetailEntity(string changeDate = null, string longDescription = null, string description = null, string reportDate = null, string reportedByName = null, string reportedByEmail = null, string reportedByPhone = null, string status = null, string statusDate = null, string ticketId = null, string locationDescription = null, string location = null, string locationSiteId = null, string woNum = null, List<ServiceRequestReportedComment> comments = null)
        {
            ChangeDate = changeDate;
            LongDescription = longDescription;
            Description = description;
            ReportDate = reportDate;
            ReportedByName = reportedByName;
            ReportedByEmail = reportedByEmail;
            ReportedByPhone = reportedByPhone;
            Status = status;
            StatusDate = statusDate;
            TicketId = ticketId;
            LocationDescription = locationDescription;
            Location = location;
            LocationSiteId = locationSiteId;
            WoNum = woNum;
            Comments = comments;
        }

        /// <summary>
        /// Kept as the backend's text; callers parse it themselves if they need a DateTime.
        /// </summary>
        [JsonProperty(PropertyName = "ChangeDate")]
        public string ChangeDate { get; set; }
        [JsonProperty(PropertyName = "LongDescription")]
        public string LongDescription { get; set; }
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "ReportDate")]
        public string ReportDate { get; set; }
        [JsonProperty(PropertyName = "ReportedByName")]
        public string ReportedByName { get; set; }
        [JsonProperty(PropertyName = "ReportedByEmail")]
        public string ReportedByEmail { get; set; }
        [JsonProperty(PropertyName = "ReportedByPhone")]
        public string ReportedByPhone { get; set; }
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "StatusDate")]
        public string StatusDate { get; set; }
        /// <summary>
        /// Here the key is spelled "TicketId", while ServiceRequestEntity uses "TickedId"; each
        /// must match its own payload.
        /// </summary>
        [JsonProperty(PropertyName = "TicketId")]
        public string TicketId { get; set; }
        [JsonProperty(PropertyName = "LocationDescription")]
        public string LocationDescription { get; set; }
        [JsonProperty(PropertyName = "Location")]
        public string Location { get; set; }
        [JsonProperty(PropertyName = "LocationSiteId")]
        public string LocationSiteId { get; set; }
        /// <summary>
        /// The key name is kept as the backend sends it.
        /// </summary>
        [JsonProperty(PropertyName = "WoNum")]
        public string WoNum { get; set; }
        /// <summary>
        /// Null when the response has no comments; each item exposes display helpers such as
        /// initials and relative dates.
        /// </summary>
        [JsonProperty(PropertyName = "Comments")]
        public List<ServiceRequestReportedComment> Comments { get; set; }
    }
}
