using System;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// Opening hours of a contact on one weekday; opens and closes are "HH:mm", null when closed.
    /// </summary>
    public class ContactOpenHoursItem
    {
        /// <summary>
        /// English weekday name, e.g. "monday".
        /// </summary>
        [JsonProperty("dayName")]
        public string DayName { get; set; }
        [JsonProperty("opens")]
        public string Opens { get; set; }
        [JsonProperty("closes")]
        public string Closes { get; set; }

        public bool IsClosed => string.IsNullOrEmpty(Opens) || string.IsNullOrEmpty(Closes);

        public string TimeString => IsClosed ? "Closed" : $"{Opens} - {Closes}";

        public bool HasOpenTimeToday => string.Equals(DayName, DateTime.Now.DayOfWeek.ToString(), StringComparison.OrdinalIgnoreCase);
    }
}
