/*
 * Returns just the body of the text request, passing no custom headers and disposing the response
 * once the body is taken.
 */
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Rest
{
    public static class TextsExtensions
    {
        public static async Task<TextEntity> GetTextAsync(this ITexts operations, string key, bool fromGlobalText = false, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetTextWithHttpMessagesAsync(key, null, fromGlobalText, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
