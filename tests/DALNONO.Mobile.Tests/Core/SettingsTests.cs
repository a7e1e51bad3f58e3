/*
 * Builds a JWT from user claims and passes it to Settings.UpdateUserDataFromToken, then checks the
 * values in Settings and in Xamarin.Essentials Preferences. It then checks that ResetUserSettings
 * clears the user values while IconColor keeps a non-empty value.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using DALNONO.Mobile.Core.Helpers;
using Xamarin.Essentials;
using Xunit;

namespace DALNONO.Mobile.Tests.Core
{
    public class SettingsTests
    {
        [Fact]
        public void UserFromTokenIsKeptInPreferencesUntilLogout()
        {
            var token = new JwtSecurityToken(claims: new[]
            {
                new Claim("sub", "user-1"), new Claim("email", "ann@example.com"), new Claim("given_name", "Ann"),
                new Claim("family_name", "Berg"), new Claim("email_verified", "true"), new Claim("obterex_user", "true")
            });

            Settings.UpdateUserDataFromToken(token);

            Assert.Equal("ann@example.com", Preferences.Get("Email", null));
            // FullName joins the given_name and family_name claims with a space.
            Assert.Equal("Ann Berg", Settings.FullName);
            Assert.True(Settings.IsEmailVerified && Settings.IsObterexUser());
            // MWAOAuthId is taken from the sub claim.
            Assert.Equal("user-1", Settings.MWAOAuthId);

            Settings.ResetUserSettings();

            Assert.Equal("", Settings.Email);
            Assert.False(Settings.IsObterexUserClaim);
            Assert.False(string.IsNullOrEmpty(Settings.IconColor));
        }
    }
}
