/*
 * Loads the news list for the currently selected portal from the API gateway, storing it through
 * the cache helper under a key that includes the portal name.
 */
using System;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using DALNONO.Mobile.Core.ConstDefinitions;
using System.Collections.Concurrent;

namespace DALNONO.Mobile.Core.Services
{
    public class NewsService
    {
        private ICacheStorageHelper cacheStorageHelper;
        private const string NEWS_KEY = "NEWS_KEY";

        private readonly IObterexAPIGateway _APIGetwayRestService;

        public NewsService(IObterexAPIGateway apiGatewayRestService, ICacheStorageHelper cacheStorageHelper)
        {
            this._APIGetwayRestService = apiGatewayRestService;
            this.cacheStorageHelper = cacheStorageHelper;
        }


        /// <summary>
        /// get news list from the current selected portal. Gets few news only for current implementation. 
        /// </summary>
        /// <param name="useCache"></param>
        /// <returns></returns>
        public async Task<IList<NewsListObjItem>> GetNewsAsync(bool useCache = true)
        {
            // Appending the portal name keeps each portal's news in its own cache entry, so
            // switching portals does not return the previous portal's list.
            string cacheKey = NEWS_KEY + Core.Helpers.Settings.CurrentPortalName;
            // The gateway call receives the service portal API key and the current portal name
            // along with fixed arguments, and runs only when the cache helper invokes the
            // delegate.
            return await cacheStorageHelper.CacheAndGetData(cacheKey, 7,
                async () => await _APIGetwayRestService.GetAllNewsAsync(
                    true,
                    ConstDefinition.ServicePortalAPIKey,
                    Core.Helpers.Settings.CurrentPortalName, 20, 0
                    ));
        }
    }
}
