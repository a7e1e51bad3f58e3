using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.CompilerServices;
using DALNONO.Mobile.Core.Rest.Models;
using Xamarin.Essentials;

namespace DALNONO.Mobile.Core.Helpers
{
    /// <summary>
    /// App and user settings, kept in the device preferences under the member names so that they
    /// survive a restart.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// What ResetUserSettings clears at logout: the user, the tokens and the portal. Device
        /// choices (languages, permissions, consent, onboarding) stay, and so does IsEmailAuthenticated:
        /// the sign-out that follows reads it and clears it itself (NavigationHelper.Logout).
        /// </summary>
        private static readonly string[] UserKeys =
        {
            nameof(CurrentPortalName), nameof(CurrentPortalTitle), nameof(CurrentCode), nameof(CurrentLogo),
            nameof(IconColor), nameof(SecondaryColor), nameof(MWAccessToken), nameof(AccessToken),
            nameof(SmartFlowToken), nameof(MWAOAuthId), nameof(TokenValidTo),
            nameof(IsEmailVerified), nameof(UserLoginWithCode), nameof(UserHasSites), nameof(IsObterexUserClaim),
            nameof(CustomerIdAuth0), nameof(ContractName), nameof(ProfileImage), nameof(Email), nameof(FirstName),
            nameof(LastName), nameof(Phone), nameof(Buildings), nameof(UserNotificationSettingsIsSet),
            nameof(IsUserRegisterOnFeedback), nameof(ServiceRequestIsErrands), nameof(WeorderURL), nameof(BikeBookingKey)
        };

        /// <summary>
        /// The code of the selected portal (the services pass it as portal code and site).
        /// </summary>
        public static string CurrentPortalName { get => Get(); set => Set(value); }
        public static string CurrentPortalTitle { get => Get(); set => Set(value); }
        public static string CurrentCode { get => Get(); set => Set(value); }
        public static string CurrentLogo { get => Get(); set => Set(value); }

        /// <summary>
        /// Hex colours of the portal branding.
        /// </summary>
        public static string IconColor { get => Get("#1A1A1A"); set => Set(value); }
        public static string SecondaryColor { get => Get(IconColor); set => Set(value); }

        public static string MWAccessToken { get => Get(); set => Set(value); }
        public static string AccessToken { get => Get(); set => Set(value); }
        public static string SmartFlowToken { get => Get(); set => Set(value); }
        public static string MWAOAuthId { get => Get(); set => Set(value); }
        public static DateTime TokenValidTo { get => Preferences.Get(nameof(TokenValidTo), DateTime.MinValue); set => Preferences.Set(nameof(TokenValidTo), value); }

        public static bool IsEmailAuthenticated { get => GetBool(); set => SetBool(value); }
        public static bool IsEmailVerified { get => GetBool(); set => SetBool(value); }
        public static bool UserLoginWithCode { get => GetBool(); set => SetBool(value); }
        public static bool GDPRCompleted { get => GetBool(); set => SetBool(value); }
        public static bool FirsLunchSecondTime { get => GetBool(); set => SetBool(value); }
        public static bool LocationPermitionAndroid { get => GetBool(); set => SetBool(value); }
        public static bool UserNotificationSettingsIsSet { get => GetBool(); set => SetBool(value); }
        public static bool IsUserRegisterOnFeedback { get => GetBool(); set => SetBool(value); }
        public static bool ServiceRequestIsErrands { get => GetBool(); set => SetBool(value); }
        public static bool OnboardingComplete { get => GetBool(); set => SetBool(value); }
        public static bool UserHasSites { get => GetBool(); set => SetBool(value); }
        public static bool IsObterexUserClaim { get => GetBool(); private set => SetBool(value); }

        public static string CustomerIdAuth0 { get => Get(); set => Set(value); }
        public static string ContractName { get => Get(); set => Set(value); }
        public static string ProfileImage { get => Get(); set => Set(value); }
        public static string Email { get => Get(); set => Set(value); }
        public static string FirstName { get => Get(); set => Set(value); }
        public static string LastName { get => Get(); set => Set(value); }
        public static string Phone { get => Get(); set => Set(value); }
        public static string Buildings { get => Get(); set => Set(value); }
        public static string FullName => $"{FirstName} {LastName}".Trim();
        public static bool HasNamePhoneAndEmail => !string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName)
            && !string.IsNullOrWhiteSpace(Phone) && !string.IsNullOrWhiteSpace(Email);

        public static string DeviceLanguage { get => Get("en"); set => Set(value); }
        /// <summary>
        /// ISO code of the default lunch menu language.
        /// </summary>
        public static string LunchLanguage { get => Get("sv"); set => Set(value); }
        public static string LunchMenuLanguage { get => Get(); set => Set(value); }
        public static string CurrentTabbedPageTitleName { get => Get(); set => Set(value); }
        public static string WeorderURL { get => Get(); set => Set(value); }
        /// <summary>
        /// The bike service booking as JSON, empty when there is none.
        /// </summary>
        public static string BikeBookingKey { get => Get(); set => Set(value); }
        public static DateTime LastMessageTimeStamp { get => Preferences.Get(nameof(LastMessageTimeStamp), DateTime.MinValue); set => Preferences.Set(nameof(LastMessageTimeStamp), value); }

        /// <summary>
        /// True when the access token has expired or expires within five minutes.
        /// </summary>
        public static bool ShouldRefreshToken()
        {
            return DateTime.UtcNow.AddMinutes(5) >= TokenValidTo;
        }

        public static bool IsObterexUser()
        {
            return IsObterexUserClaim;
        }

        /// <summary>
        /// Fills the user from the claims of an identity token: email, given_name, family_name,
        /// picture, email_verified, has_sites, obterex_user, customer_id, contract_name and sub.
        /// </summary>
        public static void UpdateUserDataFromToken(JwtSecurityToken token)
        {
            string claim(string type) => token.Claims.FirstOrDefault(c => c.Type == type)?.Value;
            bool flag(string type) => string.Equals(claim(type), "true", StringComparison.OrdinalIgnoreCase);
            Email = claim("email");
            FirstName = claim("given_name");
            LastName = claim("family_name");
            ProfileImage = claim("picture");
            IsEmailVerified = flag("email_verified");
            UserHasSites = flag("has_sites");
            IsObterexUserClaim = flag("obterex_user");
            CustomerIdAuth0 = claim("customer_id");
            ContractName = claim("contract_name");
            MWAOAuthId = token.Subject;
        }

        public static void UpdateFromPortal(IPortalSettings portal)
        {
            CurrentPortalName = portal.PortalCode;
            CurrentPortalTitle = portal.Name;
            CurrentLogo = portal.LogoImageUrl;
        }

        public static void SetColorsFromSettings(IBrandingColors colors)
        {
            IconColor = colors.PrimaryColor;
            SecondaryColor = colors.SecondaryColorFirst;
            SettingsHelper.Current.Refresh();
        }

        public static void ResetUserSettings()
        {
            foreach (var key in UserKeys)
            {
                Preferences.Remove(key);
            }
            SettingsHelper.Current.Refresh();
        }

        /// <summary>
        /// Trims the fields the user types in.
        /// </summary>
        public static void TrimString()
        {
            Email = Email.Trim();
            FirstName = FirstName.Trim();
            LastName = LastName.Trim();
            Phone = Phone.Trim();
            Buildings = Buildings.Trim();
        }

        private static string Get(string defaultValue = "", [CallerMemberName] string key = null) => Preferences.Get(key, defaultValue);

        /// <summary>
        /// Null removes the value, so the default is read again.
        /// </summary>
        private static void Set(string value, [CallerMemberName] string key = null)
        {
            if (value == null)
            {
                Preferences.Remove(key);
            }
            else
            {
                Preferences.Set(key, value);
            }
        }

        private static bool GetBool([CallerMemberName] string key = null) => Preferences.Get(key, false);

        private static void SetBool(bool value, [CallerMemberName] string key = null) => Preferences.Set(key, value);
    }
}
