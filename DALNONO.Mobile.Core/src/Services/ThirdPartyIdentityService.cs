/*
 * Passes the caller's MWPToken to the ThirdPartyIdentity part of the ICMWWeb client and returns
 * the string that call produces, with no handling of its own.
 */
using DALNONO.Mobile.Core.Rest;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    public class ThirdPartyIdentityService
    {
        private ICMWWeb restService;

        public ThirdPartyIdentityService(ICMWWeb restService)
        {
            this.restService = restService;
        }

        public async Task<string> GetThirdPartyIdentity(string MWPToken)
        {
            return await restService.ThirdPartyIdentity.ThirdPartyIdentityExtensionsAsync(MWPToken);
        }
    }
}
