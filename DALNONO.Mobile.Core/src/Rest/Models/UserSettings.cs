/*
 * Per-user preferences stored by the backend: the chosen site code and four notification switches.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public  class UserSettings
    {
        public UserSettings() { }
        /// <summary>
        /// Every notification flag defaults to false, so a settings object built without arguments
        /// has all notifications off.
        /// </summary>
        public UserSettings(string id = null, string selectedSiteCode = null, bool updateNotification = false, bool newsNotification = false, bool commentNotification = false, bool birthdayNotification = false)
        {
            Id = id;
            SelectedSiteCode = selectedSiteCode;
            UpdateNotification = updateNotification;
            NewsNotification = newsNotification;
            CommentNotification = commentNotification;
            BirthdayNotification = birthdayNotification;
        }

        /// <summary>
        /// Identifies whose settings these are; the class itself never sets it.
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }
        /// <summary>
        /// Site the user picked; null when none has been chosen.
        /// </summary>
        [JsonProperty(PropertyName = "SelectedSiteCode")]
        public string SelectedSiteCode { get; set; }
        /// <summary>
        /// Json.NET writes these bools as true or false. They are never null, so a missing key
        /// leaves false.
        /// </summary>
        [JsonProperty(PropertyName = "UpdateNotification")]
        public bool UpdateNotification { get; set; }
        [JsonProperty(PropertyName = "NewsNotification")]
        public bool NewsNotification { get; set; }
        [JsonProperty(PropertyName = "CommentNotification")]
        public bool CommentNotification { get; set; }
        [JsonProperty(PropertyName = "BirthdayNotification")]
        public bool BirthdayNotification { get; set; }

    }
}
