/*
 * Describes one bookable slot read from JSON: name, place, description, date, time, and available
 * and booked counts.
 */
using System;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    public class ServiceSlot
    {
        /// <summary>
        /// Has no attribute, so Newtonsoft matches it to an "Id" key regardless of case.
        /// </summary>
        public string Id { get; set; }
        [JsonProperty("namn")]
        public string Name { get; set; }
        [JsonProperty("plats")]
        public string Place { get; set; }
        [JsonProperty("beskrivning")]
        public string Description { get; set; }
        [JsonProperty("datum")]
        public DateTime Date { get; set; }
        [JsonProperty("tid")]
        public string Time { get; set; }
        /// <summary>
        /// Both counts stay strings, so callers must parse them before any arithmetic.
        /// </summary>
        [JsonProperty("platser")]
        public string AvailableSlots { get; set; }
        [JsonProperty("bokade")]
        public string BookedSlots { get; set; }
    }
}
