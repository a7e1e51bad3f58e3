/*
 * Newtonsoft.Json maps a paged guide search response onto these two classes. The outer class holds
 * the paging counters and the list of results. Each result carries a name, summary, type, URLs,
 * keywords, id and score, plus an image path derived from its thumbnail.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALNONO.Mobile.ViewModels.Knowledge
{
    public class PacKnowledgeModel
    {
        [JsonProperty("hitsPerPage")]
        public long HitsPerPage { get; set; }

        [JsonProperty("totalPages")]
        public long TotalPages { get; set; }

        [JsonProperty("totalHits")]
        public long TotalHits { get; set; }

        [JsonProperty("currentPage")]
        public long CurrentPage { get; set; }

        [JsonProperty("results")]
        public List<ResultModel> Results { get; set; }
    }

    public class ResultModel
    {
        [JsonProperty("guideType")]
        public string GuideType { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("guideURL")]
        public string GuideUrl { get; set; }

        [JsonProperty("keywords")]
        public List<string> Keywords { get; set; }

        [JsonProperty("thumbnailURL")]
        public string ThumbnailUrl { get; set; }

        [JsonProperty("fullURL")]
        public string FullUrl { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("score")]
        public long Score { get; set; }

        /// <summary>
        /// Derived each time it is read and never filled from JSON, because it has only a getter. A
        /// non-empty ThumbnailUrl is appended to a fixed host prefix. A null or empty ThumbnailUrl
        /// falls back to the bundled DefaultListImage.png.
        /// </summary>
        public string ImageUrl { get {
                string url;
                if(!string.IsNullOrEmpty(ThumbnailUrl))
                {
                    url = "https://smartassistant.example/" + ThumbnailUrl;
                }
                else
                {
                    url = "DefaultListImage.png";   
                }
                return url;
            } }
    }    
}
