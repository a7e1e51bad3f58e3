namespace DALNONO.Mobile
{
    /// <summary>
    /// The extras of a tapped push notification.
    /// </summary>
    public class NotificationData
    {
        public string NotificationType { get; set; }
        public string TimeStamp { get; set; }
        public string UpdateId { get; set; }
        public string UserId { get; set; }
        public string NotificationGuidId { get; set; }
    }
}
