using System;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Security
{
    /// <summary>
    /// User name and password sign-in. The backends accept only the e-mail (OpenID Connect) and
    /// onboarding code sign-ins, so this form of sign-in is refused.
    /// </summary>
    public class Authenticator
    {
        public Task Authenticate(string userName, string password)
        {
            throw new NotSupportedException("Sign in with your work e-mail or an onboarding code.");
        }
    }
}
