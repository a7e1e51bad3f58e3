/*
 * Maps a JSON news item and derives its display date: Date is parsed in invariant culture and
 * shown in local time with English month abbreviations.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A news item of the portal (camelCase JSON); date is an ISO 8601 string.
    /// </summary>
    public class NewsListObjItem
    {
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("preamble")]
        public string Preamble { get; set; }
        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }
        [JsonProperty("date")]
        public string Date { get; set; }

        public string ResizedImageUrl => ImageUrl;

        /// <summary>
        /// Strings with an offset are moved to UTC, and strings without one are treated as UTC by
        /// ToLocalTime. An unparsable or null Date gives DateTime.MinValue.
        /// </summary>
        public DateTime ParsedDate => DateTime.TryParse(Date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var date) ? date.ToLocalTime() : DateTime.MinValue;

        public string DateString => ParsedDate.ToString("d MMM yyyy", CultureInfo.InvariantCulture);
    }
}
