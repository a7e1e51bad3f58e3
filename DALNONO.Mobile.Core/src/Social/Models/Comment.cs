using System;
using System.ComponentModel;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// A comment on an update; filled in place when its data arrives.
    /// </summary>
    public class Comment : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        /// <summary>
        /// The author's IdStore id.
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// The author's store user id.
        /// </summary>
        public string AuthorId { get; set; }
        /// <summary>
        /// Unix milliseconds.
        /// </summary>
        public long Created { get; set; }
        public string Text { get; set; }
        public bool IsMine { get; set; }

        public string CreatedRelativTimeString => Created == 0 ? string.Empty : DateTimeOffset.FromUnixTimeMilliseconds(Created).LocalDateTime.ToRelative();
    }
}
