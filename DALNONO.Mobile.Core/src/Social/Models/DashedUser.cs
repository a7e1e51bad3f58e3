using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Social.Models
{
    /// <summary>
    /// A colleague the user added to the team by hand.
    /// </summary>
    public class DashedUser
    {
        public string Id { get; set; }
        public string IdStoreObjectId { get; set; }
        /// <summary>
        /// The same id as IdStoreObjectId.
        /// </summary>
        [JsonIgnore]
        public string IdStoreId => IdStoreObjectId;
        public string Name { get; set; }
        public string Title { get; set; }
        public bool NotActive { get; set; }
        public string UserId { get; set; }
    }
}
