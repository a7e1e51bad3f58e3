using System.ComponentModel;

namespace DALNONO.Mobile.Core.Helpers
{
    /// <summary>
    /// Bindable view of the branding colours in Settings; raises PropertyChanged when a portal's
    /// colours are applied or reset.
    /// </summary>
    public class SettingsHelper : INotifyPropertyChanged
    {
        public static SettingsHelper Current { get; } = new SettingsHelper();

        public event PropertyChangedEventHandler PropertyChanged;

        public string IconColor => Settings.IconColor;

        public string SecondaryColor => Settings.SecondaryColor;

        internal void Refresh()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IconColor)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SecondaryColor)));
        }
    }
}
