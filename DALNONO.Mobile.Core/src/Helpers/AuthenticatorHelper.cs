/*
 * Keeps one process-wide AuthorizeState in a static field: GetCurrentSession returns whatever
 * SetCurrent stored last, or null before any call.
 */
using IdentityModel.OidcClient;

namespace DALNONO.Mobile.Core.Helpers
{
    public static class AuthenticatorHelper
    {
        private static AuthorizeState currentSession = null;

        public static void SetCurrent(AuthorizeState session) => currentSession = session;

        public static AuthorizeState GetCurrentSession() => currentSession;
    }
}
