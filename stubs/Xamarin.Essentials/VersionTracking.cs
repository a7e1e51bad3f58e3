// Stands in for Xamarin.Essentials.VersionTracking: the versions the app was launched with, kept in Preferences.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Records the app's version on its first use in a process and tells whether this launch is a first one.
    /// </summary>
    public static class VersionTracking
    {
        private const string SharedName = "xamarin.essentials.versiontracking";
        private const string VersionsKey = "VersionTracking.Versions";

        static VersionTracking()
        {
            var trail = Preferences.Get(VersionsKey, null, SharedName);
            var versions = string.IsNullOrEmpty(trail) ? new List<string>() : trail.Split('|').ToList();
            IsFirstLaunchEver = versions.Count == 0;
            IsFirstLaunchForCurrentVersion = versions.LastOrDefault() != CurrentVersion;
            if (IsFirstLaunchForCurrentVersion)
            {
                versions.Remove(CurrentVersion);
                versions.Add(CurrentVersion);
                Preferences.Set(VersionsKey, string.Join("|", versions), SharedName);
            }
        }

        /// <summary>
        /// Records the current version; done once, on the first use of this class.
        /// </summary>
        public static void Track()
        {
        }

        public static bool IsFirstLaunchEver { get; }

        /// <summary>
        /// True when the app was never launched with this version, or another version was launched last.
        /// </summary>
        public static bool IsFirstLaunchForCurrentVersion { get; }

        public static string CurrentVersion => DeviceHooks.VersionString;

        public static string CurrentBuild => DeviceHooks.BuildString;
    }
}
