namespace DALNONO.Mobile.ViewModels.Settings
{
    /// <summary>
    /// One notification channel's push and e-mail switches, and who handles them.
    /// </summary>
    public class NotificationSetting
    {
        public string Title { get; set; }
        public NotificationHandlerEnum Handler { get; set; }
        public bool Push { get; set; }
        public bool Email { get; set; }
    }
}
