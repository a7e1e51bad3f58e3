using System.Collections.Generic;

namespace DALNONO.Mobile.Views.Social.UIModels
{
    /// <summary>
    /// One colleague row of the share list: whether it is chosen and whom choosing it reaches.
    /// </summary>
    public class ShareListItemModel
    {
        public string UserId { get; set; }
        public bool IsSelected { get; set; }
        public List<string> Reach { get; set; }
    }
}
