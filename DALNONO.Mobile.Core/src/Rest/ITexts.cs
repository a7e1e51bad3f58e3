/*
 * Declares an asynchronous lookup of a text entity by key that returns the whole HTTP operation
 * response, not just the deserialized body.
 */
using Microsoft.Rest;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Rest
{
    public interface ITexts
    {
        /// <summary>
        /// Headers, the global-text flag and the cancellation token all have defaults, so a caller
        /// may pass only the key.
        /// </summary>
        Task<HttpOperationResponse<Models.TextEntity>> GetTextWithHttpMessagesAsync(string key, Dictionary<string, List<string>> customHeaders = null, bool fromGlobalText = false, System.Threading.CancellationToken cancellationToken = default);
    }

}
