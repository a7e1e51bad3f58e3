/*
 * Returns the body of a third-party identity call made with the given token. It sends no custom
 * headers and disposes the HTTP response once the body is taken.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Rest
{
    public static class ThirdPartyIdentityExtensions
    {
        public static async Task<string> ThirdPartyIdentityExtensionsAsync(this IThirdPartyIdentity operations, string mwpToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.ThirdPartyIdentityExtensionsWithHttpMessagesAsync(mwpToken, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
