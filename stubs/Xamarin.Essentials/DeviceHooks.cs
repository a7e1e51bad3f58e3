// Not a type of Xamarin.Essentials: the seam between this stand-in and the device stand-in (stubs/Android), which
// plays the phone that the real package talks to. The device sets these members when it starts:
//   Open(kind, uri)  what the app opens: kind "browser" (Browser), "launcher" (Launcher) or "email" (Email, as a
//                    mailto: address); return false when the device can't open it. Unset: counts as opened.
//   Pick(kind)       the file the user picks: kind "photo" (MediaPicker.PickPhotoAsync) or "video"
//                    (MediaPicker.CaptureVideoAsync); return its full path, or null when cancelled.
//                    Unset: the sample picture shipped in this assembly (sample.png), copied to the app's data folder.
//   VersionString, BuildString  the app's version name and code (the manifest's versionName/versionCode).
//   OsVersion        the Android version (DeviceInfo.Version).
// LastOpened always holds the last address opened, with or without a device.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Hands what the app opens or picks to the device stand-in.
    /// </summary>
    public static class DeviceHooks
    {
        public static Func<string, Uri, bool> Open;

        public static Func<string, string> Pick;

        public static string VersionString = "1.0";

        public static string BuildString = "1";

        public static Version OsVersion = new Version(13, 0);

        /// <summary>
        /// The last address opened through Browser, Launcher or Email.
        /// </summary>
        public static Uri LastOpened { get; private set; }

        internal static Task<bool> OpenAsync(string kind, Uri uri)
        {
            LastOpened = uri;
            return Task.FromResult(Open?.Invoke(kind, uri) ?? true);
        }

        internal static FileResult PickFile(string kind)
        {
            var path = Pick != null ? Pick(kind) : Sample();
            return path == null ? null : new FileResult(path);
        }

        private static string Sample()
        {
            var path = Path.Combine(JsonFileStore.DataFolder, "sample.png");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(JsonFileStore.DataFolder);
                using (var source = typeof(DeviceHooks).Assembly.GetManifestResourceStream("sample.png"))
                using (var target = File.Create(path))
                {
                    source.CopyTo(target);
                }
            }
            return path;
        }
    }
}
