/*
 * Declares the user-settings operations, each taking a token and returning the whole
 * HttpOperationResponse, so callers can read status and headers besides the body. The caller owns
 * each response and disposes it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public interface IUserSettings
    {
        Task<HttpOperationResponse<UserSettings>> GetUserSettingsExtensionsWithHttpMessagesAsync(string token, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<string>> SetUserSettingsExtensionsWithHttpMessagesAsync(string token, UserSettings userSettings, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<string>> ResendUserVerificationEmailExtensionsWithHttpMessagesAsync(string token, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
