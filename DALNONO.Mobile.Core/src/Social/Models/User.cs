using System.Collections.Generic;

namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// The signed-in user's record in the store.
    /// </summary>
    public class User
    {
        /// <summary>
        /// The store user id.
        /// </summary>
        public string Id { get; set; }
        public string IdStoreObjectId { get; set; }
        public string Country { get; set; }
        public bool IsManager { get; set; }
        public bool IsGrandParent { get; set; }
        public Dictionary<string, DashedUser> DashedTeamMembers { get; set; }
        /// <summary>
        /// Keyed "share{n}" by share group; the inner keys are the excluded IdStore ids. Empty, not
        /// null, when nothing was stored yet, as the share list waits for a filter.
        /// </summary>
        public Dictionary<string, Dictionary<string, bool>> ShareFilter { get; set; } = new Dictionary<string, Dictionary<string, bool>>();
        /// <summary>
        /// Keyed by update id.
        /// </summary>
        public Dictionary<string, bool> LikedUpdates { get; set; }
    }
}
