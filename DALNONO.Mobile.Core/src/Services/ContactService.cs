/*
 * Fetches the contact list for the current portal through the API gateway, wrapped in a cache
 * helper. The cache key includes the portal name, so each portal's contacts are stored apart.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Services
{
    public class ContactService
    {
        private readonly IObterexAPIGateway _APIGetwayRestService;
        ICacheStorageHelper cacheStorageHelper;

        public ContactService(IObterexAPIGateway APIGetwayRestService, ICacheStorageHelper cacheStorageHelper)
        {
            _APIGetwayRestService = APIGetwayRestService;
            this.cacheStorageHelper = cacheStorageHelper;
        }
        public async Task<IList<ContactsListObjItem>> GetAllContactsInfoAsync()
        {
            
            // Example: portal name "north" gives key "contacts-north"; switching portal switches
            // key.
            string cacheKey = "contacts-"+Settings.CurrentPortalName;

            // The fetch is passed as a delegate, so the cache helper decides whether the gateway
            // is called.
            return await cacheStorageHelper.CacheAndGetData(cacheKey, 1, async () =>
            {
                // The service portal API key and current portal name travel with each gateway
                // request.
                return await _APIGetwayRestService.GetAllContactsAsync(true, Core.ConstDefinitions.ConstDefinition.ServicePortalAPIKey, Settings.CurrentPortalName);
            });
        }
    }
}
