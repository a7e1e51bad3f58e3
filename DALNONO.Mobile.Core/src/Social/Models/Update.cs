using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// A team update as read from the store. Filled in place by the store listener, so every
    /// property raises PropertyChanged.
    /// </summary>
    public class Update : UpdateBase
    {
        /// <summary>
        /// Unix seconds.
        /// </summary>
        public long Created { get; set; }
        public string AuthorName { get; set; }
        /// <summary>
        /// The author's IdStore id.
        /// </summary>
        public string UserId { get; set; }
        public string FirebaseUserId { get; set; }
        public bool ILikeThis { get; set; }
        public int NumberOfComments { get; set; }
        public int NumberOfLikes { get; set; }
        public Dictionary<string, CommentRelation> CommentRelations { get; set; }
        public ObservableCollection<Comment> Comments { get; set; } = new ObservableCollection<Comment>();
        public bool IsMine { get; set; }
        public int SeenBy { get; set; }
        public int NumberOfRecipients { get; set; }
        public bool FetchingComments { get; set; }

        public string CreatedRelativTimeString => Created == 0 ? string.Empty : DateTimeOffset.FromUnixTimeSeconds(Created).LocalDateTime.ToRelative();
    }
}
