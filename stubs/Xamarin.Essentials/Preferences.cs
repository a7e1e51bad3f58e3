// Stands in for Xamarin.Essentials.Preferences: values kept in preferences.json of the app's data folder.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps simple values under keys, in the default store or in a named one (sharedName).
    /// </summary>
    public static class Preferences
    {
        private const string File = "preferences.json";

        public static bool ContainsKey(string key) => ContainsKey(key, null);

        public static bool ContainsKey(string key, string sharedName) => JsonFileStore.Contains(File, sharedName ?? "", key);

        public static void Remove(string key) => Remove(key, null);

        public static void Remove(string key, string sharedName) => JsonFileStore.Set(File, sharedName ?? "", key, null);

        public static void Clear() => Clear(null);

        public static void Clear(string sharedName) => JsonFileStore.Clear(File, sharedName ?? "");

        public static string Get(string key, string defaultValue) => Get(key, defaultValue, null);

        public static bool Get(string key, bool defaultValue) => Get(key, defaultValue, null);

        public static int Get(string key, int defaultValue) => Get(key, defaultValue, null);

        public static long Get(string key, long defaultValue) => Get(key, defaultValue, null);

        /// <summary>
        /// There are no float overloads here, unlike Xamarin.Essentials, which has them.
        /// </summary>
        public static double Get(string key, double defaultValue) => Get(key, defaultValue, null);

        public static DateTime Get(string key, DateTime defaultValue) => Get(key, defaultValue, null);

        public static string Get(string key, string defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static bool Get(string key, bool defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static int Get(string key, int defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static long Get(string key, long defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static double Get(string key, double defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        /// <summary>
        /// Dates are kept in their binary form, so that their kind survives.
        /// </summary>
        public static DateTime Get(string key, DateTime defaultValue, string sharedName) =>
            DateTime.FromBinary(Read(key, defaultValue.ToBinary(), sharedName));

        public static void Set(string key, string value) => Set(key, value, null);

        public static void Set(string key, bool value) => Set(key, value, null);

        public static void Set(string key, int value) => Set(key, value, null);

        public static void Set(string key, long value) => Set(key, value, null);

        public static void Set(string key, double value) => Set(key, value, null);

        public static void Set(string key, DateTime value) => Set(key, value, null);

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value, string sharedName) => JsonFileStore.Set(File, sharedName ?? "", key, value);

        public static void Set(string key, bool value, string sharedName) => JsonFileStore.Set(File, sharedName ?? "", key, value);

        public static void Set(string key, int value, string sharedName) => JsonFileStore.Set(File, sharedName ?? "", key, value);

        public static void Set(string key, long value, string sharedName) => JsonFileStore.Set(File, sharedName ?? "", key, value);

        public static void Set(string key, double value, string sharedName) => JsonFileStore.Set(File, sharedName ?? "", key, value);

        public static void Set(string key, DateTime value, string sharedName) => Set(key, value.ToBinary(), sharedName);

        private static T Read<T>(string key, T defaultValue, string sharedName) => JsonFileStore.Get(File, sharedName ?? "", key, defaultValue);
    }
}
