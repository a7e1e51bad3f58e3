/*
 * Summary row for a service request. String fields come from JSON, and JsonIgnore computed
 * properties derive values from them without being sent back. The DateTime views use
 * DateTime.TryParse and fall back to DateTime.MinValue when parsing fails. The *DateTimeString
 * views pass the raw text to the ToRelativeFromText extension. StatusToUpper needs a non-null
 * Status.
 */
using System;
using Newtonsoft.Json;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class ServiceRequestEntity
    {
        public ServiceRequestEntity() { }
        public ServiceRequestEntity(string reportedByUsername = null, string statusDate = null, string description = null, string descriptionLongDescription = null, string tickedId = null, string changeDate = null, string reportDate = null, string status = null)
        {
            ReportedByUsername = reportedByUsername;
            StatusDate = statusDate;
            Description = description;
            DescriptionLongDescription = descriptionLongDescription;
            TickedId = tickedId;
            ChangeDate = changeDate;
            ReportDate = reportDate;
            Status = status;
        }

        [JsonProperty(PropertyName = "ReportedByUsername")]
        public string ReportedByUsername { get; set; }
        [JsonProperty(PropertyName = "StatusDate")]
        public string StatusDate { get; set; }
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "DescriptionLongDescription")]
        public string DescriptionLongDescription { get; set; }
        /// <summary>
        /// Bound to the JSON key "TickedId" spelled exactly this way; renaming the key would leave
        /// the value null.
        /// </summary>
        [JsonProperty(PropertyName = "TickedId")]
        public string TickedId { get; set; }
        [JsonProperty(PropertyName = "ChangeDate")]
        public string ChangeDate { get; set; }
        [JsonProperty(PropertyName = "ReportDate")]
        public string ReportDate { get; set; }
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// JsonIgnore keeps this derived value out of serialization.
        /// </summary>
        [JsonIgnore]
        public DateTime StatusDateTime
        {
            get
            {
                DateTime date;
                // The result of TryParse is ignored. A null or unparseable StatusDate leaves date
                // at DateTime.MinValue, so callers see 0001-01-01 rather than an exception.
                // Parsing uses the current culture.
                DateTime.TryParse(StatusDate, out date);
                return date;
            }
        } 
        [JsonIgnore]
        public string StatusToUpper
        {
            get
            {
                // Throws NullReferenceException when Status is null. Uses current-culture casing.
                return Status.ToUpper();
            }
        } 
        
        [JsonIgnore]
        public DateTime ReportDateTime
        {
            get
            {
                // As with StatusDateTime, a failed or null parse yields DateTime.MinValue.
                DateTime date;
                DateTime.TryParse(ReportDate, out date);
                return date;
            }
        }
        [JsonIgnore]
        public DateTime ChangeDateTime
        {
            get
            {
                // Falls back the same way to DateTime.MinValue when ChangeDate cannot be parsed.
                DateTime date;
                DateTime.TryParse(ChangeDate, out date);
                return date;
            }
        }

        [JsonIgnore]
        public string StatusDateTimeString
        {
            get
            {
                // The raw text is handed to the helpers' extension, which receives null unchanged
                // if StatusDate is missing.
                return StatusDate.ToRelativeFromText();
            }
        }

        [JsonIgnore]
        public string ReportDateTimeString
        {
            get
            {
                return ReportDate.ToRelativeFromText();
            }
        }
        [JsonIgnore]
        public string ChangeDateTimeString
        {
            get
            {
                return ChangeDate.ToRelativeFromText();
            }
        }
    }
}
