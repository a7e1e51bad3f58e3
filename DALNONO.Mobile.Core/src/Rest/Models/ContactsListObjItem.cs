using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A contact of the portal: a service desk (type "service") or a person (camelCase JSON).
    /// </summary>
    public class ContactsListObjItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("phonenumber")]
        public string Phonenumber { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }
        [JsonProperty("openHours")]
        public IList<ContactOpenHoursItem> OpenHours { get; set; }

        /// <summary>
        /// The image address with a scheme, also for protocol-relative addresses ("//host/a.jpg").
        /// </summary>
        public string FixedImageUrl => ImageUrl != null && ImageUrl.StartsWith("//") ? "https:" + ImageUrl : ImageUrl;

        public bool HasOpenHours => OpenHours != null && OpenHours.Any();

        public bool IsOpen { get; set; }
        public string StatusString { get; set; }
        public string OpenTodayString { get; set; }
        public bool ShowOpenHours { get; set; }

        /// <summary>
        /// Sets IsOpen and StatusString from today's hours and the time now, and returns today's
        /// hours as text.
        /// </summary>
        public string CalculateOpen()
        {
            var today = OpenHours?.FirstOrDefault(h => h.HasOpenTimeToday);
            var now = DateTime.Now.ToString("HH:mm");
            IsOpen = today != null && !today.IsClosed && string.CompareOrdinal(now, today.Opens) >= 0 && string.CompareOrdinal(now, today.Closes) < 0;
            StatusString = IsOpen ? "Open" : "Closed";
            return today == null ? string.Empty : "Today " + today.TimeString;
        }

        public void TriggerChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
