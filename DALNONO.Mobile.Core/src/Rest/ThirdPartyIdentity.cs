/*
 * Requests the third-party identity token as a GET through the DALNONOWeb client, sending mwpToken
 * as the bearer.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// GET api/ThirdPartyIdentity: a token for the third-party assistant.
    /// </summary>
    public class ThirdPartyIdentity : IThirdPartyIdentity
    {
        public ThirdPartyIdentity(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        public Task<HttpOperationResponse<string>> ThirdPartyIdentityExtensionsWithHttpMessagesAsync(string mwpToken, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // The answer is returned as text whether the service sends a JSON string or plain
            // text, and a 404 leaves Body null.
            return Client.SendAsync<string>(HttpMethod.Get, "api/ThirdPartyIdentity", mwpToken, null, customHeaders, cancellationToken);
        }
    }
}
