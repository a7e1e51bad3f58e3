using System.ComponentModel;

namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// The editable part of an update: its id, text and media addresses.
    /// </summary>
    public class UpdateBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public string MainText { get; set; }
        public string FirebaseImage { get; set; }
        public string FirebaseVideo { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
