using System.Collections.Generic;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A restaurant with its lunch menu of the week.
    /// </summary>
    public class LunchEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int SortOrder { get; set; }
        public string Url { get; set; }
        public string ImageName { get; set; }
        public IList<FoodItem> Menu { get; set; }
    }
}
