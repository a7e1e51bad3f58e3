/*
 * Declares a generic, keyed cache contract that can store a value, read one back, or get one
 * through an async factory.
 */
using System;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Helpers
{
    public interface ICacheStorageHelper
    {
        Task<T> CacheAndGetData<T>(string storeKye, int cachaDay, Func<Task<T>> action);
        void StoreData<T>(string storeKye, int cachaDay, T storeData);
        T GetCachedDate<T>(string storeKye);
    }
}
