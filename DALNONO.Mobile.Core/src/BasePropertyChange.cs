using System;
using System.ComponentModel;

namespace DALNONO.Mobile.Core
{
    /// <summary>
    /// Base of the bindable models: raises PropertyChanged for a named property.
    /// </summary>
    [Serializable]
    public class BasePropertyChange : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
