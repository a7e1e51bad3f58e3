/*
 * Serves data from the MonkeyCache Barrel store, using a caller-supplied fetch delegate to refresh
 * it. CacheAndGetData picks one of three paths. Offline, it only reads the cache. With a live
 * entry, it returns that entry at once and starts a refresh that runs later. With an expired or
 * missing entry, it waits for the fetch. GetDateAsync runs the delegate and writes the result,
 * which expires cachaDay days later.
 */
using MonkeyCache.FileStore;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Helpers
{
    public class CacheStorageHelper : ICacheStorageHelper
    {
        public async Task<T> CacheAndGetData<T>(string storeKye, int cachaDay, Func<Task<T>> action)
        {
            // When offline, no fetch is tried, so a key that was never cached gives default(T).
            if (!CrossConnectivity.Current.IsConnected)
            {
                return GetCachedDate<T>(storeKye);
            }

            if (!Barrel.Current.IsExpired(storeKye))
            {
                // The Task.Run is not awaited: it delays by 5 seconds and then fetches, while the
                // caller gets the cached value at once.
                _ = Task.Run(async () =>
                {
                    await Task.Delay(5000);
                    await GetDateAsync<T>(storeKye, cachaDay, action);
                });
                return GetCachedDate<T>(storeKye);
            }
            else
            {
                return await GetDateAsync<T>(storeKye, cachaDay, action);
            }
        }
        private async Task<T> GetDateAsync<T>(string storeKye, int cachaDay, Func<Task<T>> action)
        {
            var response = await action();
            if (response != null)
            {
                // Only non-null results are stored. An exception from the action propagates out of
                // this method; in the background refresh it stays inside the discarded task.
                Barrel.Current.Add(storeKye, response, TimeSpan.FromDays(cachaDay));
                return response;
            }
            // An interface such as IList<X> gets a List<X>.
            var type = typeof(T).IsInterface && typeof(T).IsGenericType ? typeof(System.Collections.Generic.List<>).MakeGenericType(typeof(T).GetGenericArguments()) : typeof(T);
            // A null fetch result is not cached. The caller gets a new empty instance instead, and
            // the type needs a public parameterless constructor or Activator.CreateInstance
            // throws.
            return (T)Activator.CreateInstance(type);
        }
        public T GetCachedDate<T>(string storeKye)
        {
            var data = Barrel.Current.Get<T>(storeKye);
            if (data is null)
            {
                return default;
            }
            return data;
        }
        public void StoreData<T>(string storeKye, int cachaDay, T storeData) 
        {
                Barrel.Current.Add(storeKye, storeData, TimeSpan.FromDays(cachaDay));
        }
    }
}
