/*
 * Looks up the portal codes a user may choose, either through the cached gateway call keyed by
 * onboarding code or straight from the service portal with a bearer token. The two lookups are
 * independent: the cached path drops the general code, while the token path returns the server's
 * list as sent, or null on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using Newtonsoft.Json;
namespace DALNONO.Mobile.Core.Services
{
    public class PortalCodeService
    {
        private readonly IObterexAPIGateway _obterexAPIGatewayRestService;

        private ICacheStorageHelper cacheStorageHelper;

        public PortalCodeService(IObterexAPIGateway restService, ICacheStorageHelper cacheStorageHelper)
        {
            this._obterexAPIGatewayRestService = restService;
            this.cacheStorageHelper = cacheStorageHelper;
        }

        /// <summary>
        /// onboardginCode goes into the key as given, so codes that differ only in case get
        /// separate cache entries.
        /// </summary>
        public async Task<IList<PortalCodeObjItem>> GetAvailablePortalCodeList(string onboardginCode)
        {
            // One cache entry per onboarding code.
            string cacheKey = "sites2_" + onboardginCode;
            var codeList = await cacheStorageHelper.CacheAndGetData(cacheKey, 7,
                async () => await _obterexAPIGatewayRestService.GetOnboardingCodeAsync(
                    true,
                    ConstDefinition.ServicePortalAPIKey,
                    onboardginCode
                    ));

            // A null result from the cache helper is returned as null.
            if (codeList != null)
            {
                // The general portal code is always removed from what callers see.
                codeList = codeList.Where(d => d.PortalCode != "COORMW-GENERAL").ToList();
            }
            return codeList;
        }

        public async Task<IList<PortalCodeObjItem>> GetAvailablePortalFromToken(string token)
        {
            // A new client is built for each call with no base address, so the request URI must be
            // absolute.
            var client = new HttpClient();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);

            String responseText = "Hello World";

            try
            {
                // A null ServicePortalUri yields the relative string "portal-codes", which has no
                // base address and fails; the catch then turns this into null.
                HttpResponseMessage response = await client.GetAsync(ConstDefinition.ServicePortalUri?.ToString() + "portal-codes");
                // On a non-success status the body is not read and the method falls through to the
                // final null.
                if (response.IsSuccessStatusCode)
                {
                    Console.WriteLine("Data: " + responseText);

                    responseText = await response.Content.ReadAsStringAsync();
                    Console.WriteLine("Data: " + responseText);
                    // Malformed JSON throws here and is turned into null by the catch below.
                    return JsonConvert.DeserializeObject<IList<PortalCodeObjItem>>(responseText);
                }
            }
            catch
            {
                // Every failure, including a non-success status, returns null instead of throwing.
                return null;
            }

            return null;

        }
    }
}
