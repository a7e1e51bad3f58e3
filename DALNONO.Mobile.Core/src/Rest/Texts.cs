/*
 * Fetches one text entry by key through the DALNONOWeb client and RestRequest, without a token.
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
    /// GET api/Texts/GetText?key=&amp;fromGlobalText=.
    /// </summary>
    public class Texts : ITexts
    {
        public Texts(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        /// <summary>
        /// customHeaders comes before fromGlobalText here, so positional callers must pass it
        /// first.
        /// </summary>
        public Task<HttpOperationResponse<TextEntity>> GetTextWithHttpMessagesAsync(string key, Dictionary<string, List<string>> customHeaders = null, bool fromGlobalText = false, CancellationToken cancellationToken = default)
        {
            // A null key is sent empty. For example, key "a b" with fromGlobalText true gives
            // GetText?key=a%20b&fromGlobalText=true.
            var path = "api/Texts/GetText?key=" + Uri.EscapeDataString(key ?? "") + "&fromGlobalText=" + (fromGlobalText ? "true" : "false");
            return Client.SendAsync<TextEntity>(HttpMethod.Get, path, null, null, customHeaders, cancellationToken);
        }
    }
}
