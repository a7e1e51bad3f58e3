/*
 * One work log comment on a service request, read from JSON. Display helpers for the UI include
 * initials of the commenter, a combined summary and details string, and a relative creation date.
 * ColorIndex is client-side state that is never serialized.
 */
using System;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class ServiceRequestReportedComment
    {

        public ServiceRequestReportedComment() { }
        public ServiceRequestReportedComment(string summary = null, string details = null, string logType = null, string createDate = null, string workLogId = null, string commentedByName = null)
        {
            Summary = summary;
            Details = details;
            LogType = logType;
            CreateDate = createDate;
            WorkLogId = workLogId;
            CommentedByName = commentedByName;
        }

        [JsonProperty(PropertyName = "Summary")]
        public string Summary { get; set; }
        [JsonProperty(PropertyName = "Details")]
        public string Details { get; set; }
        [JsonProperty(PropertyName = "LogType")]
        public string LogType { get; set; }
        [JsonProperty(PropertyName = "CreateDate")]
        public string CreateDate { get; set; }
        [JsonProperty(PropertyName = "WorkLogId")]
        public string WorkLogId { get; set; }
        [JsonProperty(PropertyName = "CommentedByName")]
        public string CommentedByName { get; set; }
        /// <summary>
        /// Not covered by the constructor, so it is set only from JSON or by assignment.
        /// </summary>
        [JsonProperty(PropertyName = "CommentedById")]
        public string CommentedById { get; set; }

        [JsonIgnore]
        public string CommentatorNameInitials
        {
            get
            {
                // Each run of start, space or hyphen followed by a word is replaced by the word's
                // first letter, and a trailing jr/sr/II/III/IV suffix is dropped. For example, "ab
                // cd-ef" becomes "ace" and then "ACE", and "ab cd jr" becomes "AC". A null
                // CommentedByName makes Regex.Replace throw.
                return Regex.Replace(CommentedByName, @"(?i)(?:^|\s|-)+([^\s-])[^\s-]*(?:(?:\s+)(?:the\s+)?(?:jr|sr|II|2nd|III|3rd|IV|4th)\.?$)?", "$1").ToUpper();
            }
        }

        [JsonIgnore]
        public string CommnetsStringUIFormat
        {
            get
            {
                // With both present: "S - D". With one present: that one alone. With neither: a
                // fixed fallback text.
                if(!string.IsNullOrEmpty(Summary))
                {
                    if( !string.IsNullOrEmpty(Details) )
                    {
                        return Summary + " - " + Details;
                    }
                    return Summary;
                }
                else if (!string.IsNullOrEmpty(Details))
                {
                    return Details;
                }
                else
                {
                    return "No Commetn";
                }                
            }
        }

        [JsonIgnore]
        public string CreateDateRelativeFromString
        {
            get
            {
                // Delegates to the helpers' extension with the raw CreateDate text.
                return CreateDate.ToRelativeFromText();
            }
        }

        /// <summary>
        /// Client-only value set by callers; JsonIgnore keeps it out of the payload.
        /// </summary>
        [JsonIgnore]
        public string ColorIndex
        { 
            get; set;         
        }

    }
}
