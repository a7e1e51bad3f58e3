namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// An entry of a user's feed pointing at an update.
    /// </summary>
    public class UpdateReference
    {
        public string Id { get; set; }
        /// <summary>
        /// Unix seconds.
        /// </summary>
        public long Created { get; set; }
        public bool Deleted { get; set; }
    }
}
