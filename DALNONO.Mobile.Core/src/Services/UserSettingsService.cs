/*
 * Passes reading and saving of user settings, and resending of the verification email, to the
 * UserSettings part of the ICMWWeb client. Each call carries the caller's MWPToken and returns the
 * client's result untouched.
 */
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    public class UserSettingsService
    {
        private ICMWWeb restService;

        public UserSettingsService(ICMWWeb restService)
        {
            this.restService = restService;
        }

        public async Task<UserSettings> GetUserSettings(string MWPToken)
        {
            return await restService.UserSettings.GetUserSettingsExtensionsAsync(MWPToken);
        }

        /// <summary>
        /// The settings object is handed over as it is, and the returned string is whatever the
        /// client produces for the save.
        /// </summary>
        public async Task<string> SetUserSettings(string MWPToken, UserSettings userSettings)
        {
            return await restService.UserSettings.SetUserSettingsExtensionsAsync(MWPToken, userSettings);
        }

        public async Task<string> ResendUserVerificationEmail(string MWPToken)
        {
            return await restService.UserSettings.ResendUserVerificationEmailExtensionsAsync(MWPToken);
        }
    }
}
