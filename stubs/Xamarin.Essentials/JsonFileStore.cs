// Stands in for the phone's storage behind Xamarin.Essentials' Preferences and SecureStorage (Android shared
// preferences and keystore): one JSON file per store in the app's data folder, read and written under one lock.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps named sections of key/value pairs in a JSON file of the app's data folder, so that they survive a restart.
    /// </summary>
    internal static class JsonFileStore
    {
        private static readonly object gate = new object();

        /// <summary>
        /// The app's data folder: the environment variable DALNONO_APPDATA when set, else DALNONO.Mobile under the
        /// user's local application data.
        /// </summary>
        internal static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("DALNONO_APPDATA");
                return string.IsNullOrEmpty(folder)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DALNONO.Mobile")
                    : folder;
            }
        }

        /// <summary>
        /// Returns the value kept under key in the section of file, or defaultValue when there is none.
        /// </summary>
        internal static T Get<T>(string file, string section, string key, T defaultValue)
        {
            lock (gate)
            {
                var token = Load(file)[section]?[key];
                return token == null ? defaultValue : token.ToObject<T>();
            }
        }

        /// <summary>
        /// Whether the section of file holds key.
        /// </summary>
        internal static bool Contains(string file, string section, string key)
        {
            lock (gate)
            {
                return Load(file)[section]?[key] != null;
            }
        }

        /// <summary>
        /// Keeps value under key in the section of file; a null value removes the key. Returns whether the section held
        /// the key before.
        /// </summary>
        internal static bool Set(string file, string section, string key, JToken value)
        {
            lock (gate)
            {
                var root = Load(file);
                var store = root[section] as JObject ?? new JObject();
                var had = store.Remove(key);
                if ((value as JValue)?.Value != null)
                {
                    store[key] = value;
                }
                root[section] = store;
                Save(file, root);
                return had;
            }
        }

        /// <summary>
        /// Removes every key of the section of file.
        /// </summary>
        internal static void Clear(string file, string section)
        {
            lock (gate)
            {
                var root = Load(file);
                root.Remove(section);
                Save(file, root);
            }
        }

        private static JObject Load(string file)
        {
            var path = Path.Combine(DataFolder, file);
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        private static void Save(string file, JObject root)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(Path.Combine(DataFolder, file), root.ToString());
        }
    }
}
