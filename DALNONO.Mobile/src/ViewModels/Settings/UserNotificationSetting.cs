using System.ComponentModel;

namespace DALNONO.Mobile.ViewModels.Settings
{
    /// <summary>
    /// A row of the notification settings page; PropertyChanged.Fody makes every setter notify.
    /// </summary>
    public class UserNotificationSetting : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }
        public string Description { get; set; }
        public bool Push { get; set; }
    }
}
