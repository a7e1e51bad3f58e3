/*
 * Looks up a localized text by key through the ICMWWeb Texts client and wraps the lookup in the
 * cache helper under a prefixed key. It falls back to the default value, or an empty string, when
 * the text is missing or the lookup fails.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using System;
using System.Threading.Tasks;


namespace DALNONO.Mobile.Core.Services
{
    public class TextService
    {
        private const string TEXT_BASE_KEY = "TEXT_BASE_KEY";

        ICacheStorageHelper cacheStorageHelper;
        private readonly ICMWWeb _restService;

        public TextService(ICMWWeb restService, ICacheStorageHelper cacheStorageHelper)
        {
            _restService = restService;
            this.cacheStorageHelper = cacheStorageHelper;
        }

        public async Task<string> GetStringAsync(string key, string defaultValue = null, bool useCached = false, bool fromGlobalText = false)
        {
            // For example, key "welcome" is cached as "trans_welcome".
            string cacheKey = $"trans_{key}";
            try
            {
                return await cacheStorageHelper.CacheAndGetData(cacheKey, 2, async () => {
                    var res = await _restService.Texts.GetTextAsync(key, fromGlobalText);
                    // A null response or empty Data yields defaultValue, or "" when no default is
                    // given. This fallback leaves the factory exactly as real text would.
                    if (res == null || string.IsNullOrEmpty(res.Data))
                    {
                        return defaultValue ?? "";
                    }

                    return res.Data;
                });
            }
            catch
            {
                // Any exception from the cache helper or the request ends here, so the method
                // never throws and never returns null.
                return defaultValue ?? "";
            }
        }
    }
}
