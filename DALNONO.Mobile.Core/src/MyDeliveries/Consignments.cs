using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    /// <summary>
    /// One page of the viewer's consignments: the server's total and the items of this page.
    /// </summary>
    [Serializable]
    public class Consignments
    {
        [JsonProperty("totalCount")]
        public long TotalCount { get; set; }

        [JsonProperty("items")]
        public List<ConsignmentsItem> Items { get; set; }
    }
}
