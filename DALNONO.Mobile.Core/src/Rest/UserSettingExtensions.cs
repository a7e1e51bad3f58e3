/*
 * Turns the IUserSettings calls into plain-result calls. Each awaits the matching WithHttpMessages
 * method with no custom headers, reads Body and disposes the response before returning, so callers
 * never see the status or headers.
 */
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Rest
{
    public static class UserSettingExtensions
    {
        public static async Task<UserSettings> GetUserSettingsExtensionsAsync(this IUserSettings operations, string token, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the continuation run off the caller's context. Body is
            // read inside the using block, before the response is disposed.
            using (var _result = await operations.GetUserSettingsExtensionsWithHttpMessagesAsync(token, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        public static async Task<string> SetUserSettingsExtensionsAsync(this IUserSettings operations, string token, UserSettings userSettings, CancellationToken cancellationToken = default)
        {
            // userSettings is passed on unchanged and becomes the POST body.
            using (var _result = await operations.SetUserSettingsExtensionsWithHttpMessagesAsync(token, userSettings, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        public static async Task<string> ResendUserVerificationEmailExtensionsAsync(this IUserSettings operations, string token, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.ResendUserVerificationEmailExtensionsWithHttpMessagesAsync(token, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
