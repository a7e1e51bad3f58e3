// Stands in for MonkeyCache.FileStore's Barrel: a file-backed cache with expiry, one file per key
// under the app data folder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MonkeyCache.FileStore
{
    /// <summary>
    /// Keeps JSON-serialised entries with an expiry date in files of the app data folder.
    /// </summary>
    public class Barrel
    {
        private static readonly Lazy<Barrel> current = new Lazy<Barrel>(() => new Barrel());
        private readonly object gate = new object();

        /// <summary>
        /// The cache of the app.
        /// </summary>
        public static Barrel Current => current.Value;

        /// <summary>
        /// The cache folder in the app's data folder, as the Essentials stand-in uses it: DALNONO_APPDATA when set.
        /// </summary>
        private static string Folder
        {
            get
            {
                var appData = Environment.GetEnvironmentVariable("DALNONO_APPDATA");
                if (string.IsNullOrEmpty(appData))
                {
                    appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DALNONO.Mobile");
                }
                return Directory.CreateDirectory(Path.Combine(appData, "MonkeyCache")).FullName;
            }
        }

        /// <summary>
        /// Stores data under key, replacing any earlier entry, expiring after expireIn.
        /// </summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new JObject
            {
                ["ExpirationDate"] = DateTime.UtcNow.Add(expireIn),
                ["Contents"] = JsonConvert.SerializeObject(data)
            };
            lock (gate)
            {
                File.WriteAllText(PathOf(key), entry.ToString());
            }
        }

        /// <summary>
        /// The entry stored under key (even when expired), or default when there is none.
        /// </summary>
        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry == null ? default : JsonConvert.DeserializeObject<T>((string)entry["Contents"]);
        }

        /// <summary>
        /// True when no entry is stored under key or its expiry date has passed.
        /// </summary>
        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || (DateTime)entry["ExpirationDate"] < DateTime.UtcNow;
        }

        private JObject Read(string key)
        {
            lock (gate)
            {
                var path = PathOf(key);
                return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
            }
        }

        private string PathOf(string key)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                return Path.Combine(Folder, BitConverter.ToString(hash).Replace("-", string.Empty));
            }
        }
    }
}
