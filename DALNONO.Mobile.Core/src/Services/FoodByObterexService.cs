/*
 * Fetches a site's lunch menus from the ICMWWeb lunch endpoint and stores them through the cache
 * helper under a key built from the site value and today's date.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace DALNONO.Mobile.Core.Services
{
    public class FoodByObterexService
    {
        private const string TODAYS_LUNCH_KEY = "todays-lunch";

        private readonly ICMWWeb _restService;
        private ICacheStorageHelper cacheStorageHelper;

        public FoodByObterexService(ICMWWeb restService, ICacheStorageHelper cacheStorageHelper)
        {
            this._restService = restService;
            this.cacheStorageHelper = cacheStorageHelper;
        }

        public async Task<IEnumerable<LunchEntity>> GetLunchMenusAsync(string hri, bool useCache = true)
        {
            // Adding the short date string gives each site a separate cache entry per day, so a
            // new day does not hit the previous day's entry; the date format follows the current
            // culture.
            string cacheKey = TODAYS_LUNCH_KEY + hri + DateTime.Now.ToShortDateString();

            return await cacheStorageHelper.CacheAndGetData<IList<LunchEntity>>(cacheKey, 7, async () =>
                await _restService.Lunch.TodaysLunchBySiteAsync(hri));
        }
    }
}
