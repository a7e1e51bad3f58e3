// Stands in for Xamarin.Essentials.SecureStorage: values kept in securestorage.json of the app's data folder
// (the phone's keystore encryption is not reproduced).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps strings under keys for the app.
    /// </summary>
    public static class SecureStorage
    {
        private const string File = "securestorage.json";

        /// <summary>
        /// The value kept under key, or null.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(JsonFileStore.Get<string>(File, "", key, null));

        public static Task SetAsync(string key, string value)
        {
            JsonFileStore.Set(File, "", key, value);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether a value was kept under key.
        /// </summary>
        public static bool Remove(string key) => JsonFileStore.Set(File, "", key, null);

        public static void RemoveAll() => JsonFileStore.Clear(File, "");
    }
}
