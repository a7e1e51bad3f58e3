/*
 * Holds a message text and its send time, and gives just the text when converted to a string.
 */
namespace DALNONO.Mobile.Core.Services
{
    using System;
    using System.ComponentModel;

    public class AppMessage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Message { get; set; }
        public DateTime Sent { get; set; }

        /// <summary>
        /// Returns null if Message was never set.
        /// </summary>
        public override string ToString()
        {
            return Message;
        }
    }
}
