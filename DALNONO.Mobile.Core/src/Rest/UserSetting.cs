/*
 * Maps the user-setting calls onto the shared DALNONOWeb client. Each method gives the HTTP verb,
 * the relative path, the caller's token and an optional body. It returns the client's task
 * unchanged, with the response still undisposed, so disposal is left to the caller, such as the
 * extension wrappers.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// GET and POST api/UserSetting, POST api/UserSetting/ResendVerificationEmail.
    /// </summary>
    public class UserSetting : IUserSettings
    {
        /// <summary>
        /// The passed client is kept as is; a null client is not rejected here and only throws once
        /// a call is made.
        /// </summary>
        public UserSetting(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        public Task<HttpOperationResponse<UserSettings>> GetUserSettingsExtensionsWithHttpMessagesAsync(string token, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            return Client.SendAsync<UserSettings>(HttpMethod.Get, "api/UserSetting", token, null, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<string>> SetUserSettingsExtensionsWithHttpMessagesAsync(string token, UserSettings userSettings, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // The settings object is the request body, and the reply is read as a string.
            return Client.SendAsync<string>(HttpMethod.Post, "api/UserSetting", token, userSettings, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<string>> ResendUserVerificationEmailExtensionsWithHttpMessagesAsync(string token, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            return Client.SendAsync<string>(HttpMethod.Post, "api/UserSetting/ResendVerificationEmail", token, null, customHeaders, cancellationToken);
        }
    }
}
