/*
 * Operation group for the lunch menu. It builds the TodaysLunchBySite path with hri as the query
 * value and forwards it as a GET through Client.SendAsync.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// GET api/Lunch/TodaysLunchBySite?hri=.
    /// </summary>
    public class Lunch : ILunch
    {
        public Lunch(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        public Task<HttpOperationResponse<IList<LunchEntity>>> TodaysLunchBySiteWithHttpMessagesAsync(string hri, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // EscapeDataString keeps hri as a single query value: for example, "A&B 1" is sent as
            // A%26B%201. A null hri is sent as an empty value, because EscapeDataString throws on
            // null.
            return Client.SendAsync<IList<LunchEntity>>(HttpMethod.Get, "api/Lunch/TodaysLunchBySite?hri=" + Uri.EscapeDataString(hri ?? ""), null, null, customHeaders, cancellationToken);
        }
    }
}
