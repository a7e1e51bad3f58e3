/*
 * Contract of a single operation that sends an mwpToken and returns the response body as a plain
 * string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    public interface IThirdPartyIdentity
    {
        Task<HttpOperationResponse<string>> ThirdPartyIdentityExtensionsWithHttpMessagesAsync(string mwpToken, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
