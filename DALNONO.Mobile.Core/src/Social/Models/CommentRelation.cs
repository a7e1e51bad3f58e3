namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// One comment id under an update, with the listener that keeps its comment filled.
    /// </summary>
    public class CommentRelation
    {
        public object ListenerReference { get; set; }
    }
}
