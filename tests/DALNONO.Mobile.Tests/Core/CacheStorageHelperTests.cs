/*
 * Checks that CacheStorageHelper.CacheAndGetData returns the value stored by the first call for a
 * key that is still fresh, not the second delegate's value, and that a fetch returning null for a
 * new key comes back as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using Xunit;

namespace DALNONO.Mobile.Tests.Core
{
    public class CacheStorageHelperTests
    {
        [Fact]
        public async Task FreshCacheIsReturnedAtOnceAndEmptyFetchGivesEmptyList()
        {
            var cache = new CacheStorageHelper();
            // A fresh GUID in the key keeps this test from reading an entry left in the cache by
            // another run.
            var key = "test-" + Guid.NewGuid();
            await cache.CacheAndGetData<IList<string>>(key, 1, () => Task.FromResult<IList<string>>(new List<string> { "first" }));

            var watch = Stopwatch.StartNew();
            var cached = await cache.CacheAndGetData<IList<string>>(key, 1, () => Task.FromResult<IList<string>>(new List<string> { "second" }));
            var empty = await cache.CacheAndGetData<IList<string>>(key + "-none", 1, () => Task.FromResult<IList<string>>(null));

            Assert.Equal(new[] { "first" }, cached);
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(4));
            Assert.Empty(empty);
        }
    }
}
