using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Interfaces;
using IdentityModel.Client;
using IdentityModel.OidcClient;

namespace DALNONO.Mobile.Droid.Services
{
    /// <summary>
    /// Signs in with OpenID Connect in the app's web view (SilentAuthenticator): one code flow for each
    /// backend, each ending at the callback link that MainActivity's intent filter names.
    /// </summary>
    public class OidcAuthenticator : IAuthenticate
    {
        private const string Authority = "https://identity.example/";
        private const string ClientId = "obterex.mobile.mwp";
        private const string CallbackScheme = "obterex.mobile.mwp";
        private const string RedirectUri = CallbackScheme + "://cooriddev/android/" + CallbackScheme + "/callback";

        /// <summary>
        /// The APIs the tokens are for, in the order EnterCodeViewModel reads the results: service
        /// portal, SmartFlow (deliveries), workplace backend.
        /// </summary>
        private static readonly string[] Audiences = { "https://serviceportal.example/", "https://graphapi.example/", "https://workplaceapi.example/" };

        private readonly OidcClient client = new OidcClient(new OidcClientOptions
        {
            Authority = BackendAddress.Resolve(Authority),
            ClientId = ClientId,
            RedirectUri = RedirectUri,
            Scope = "openid profile email offline_access",
            IdentityTokenValidator = new NoValidationIdentityTokenValidator(),
        });

        public string GetCallbackScheme() => CallbackScheme;

        public void SetCurrent(AuthorizeState session) => AuthenticatorHelper.SetCurrent(session);

        public AuthorizeState GetCurrentSession() => AuthenticatorHelper.GetCurrentSession();

        public async Task<List<AuthorizeState>> GetLoginUrls()
        {
            var states = new List<AuthorizeState>();
            foreach (var audience in Audiences)
            {
                states.Add(await client.PrepareLoginAsync(new Parameters { { "audience", audience } }));
            }

            return states;
        }

        /// <summary>
        /// Redeems the callback link of the current session and hands the result to SilentAuthenticator.
        /// </summary>
        public async Task<LoginResult> ValidateUrl(string url)
        {
            var result = await client.ProcessResponseAsync(url, GetCurrentSession());
            SilentAuthenticator.AuthenticationCompleted(result);
            return result;
        }

        public string GetLogoutUrl() =>
            BackendAddress.Resolve(Authority + "v2/logout") + "?client_id=" + ClientId + "&returnTo=" + Uri.EscapeDataString(RedirectUri);
    }
}
