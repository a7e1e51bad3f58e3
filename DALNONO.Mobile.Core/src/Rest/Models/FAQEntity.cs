namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A question and its answer in an FAQ category.
    /// </summary>
    public class FAQEntity
    {
        public string Category { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
