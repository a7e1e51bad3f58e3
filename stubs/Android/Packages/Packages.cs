// Stands in for the Android parts of the packages the head initialises: Xamarin.Essentials.Platform (absent from
// the Essentials stand-in; Init joins Essentials and Plugin.Media's camera and gallery to the device),
// Plugin.Permissions, Plugin.InputKit, ZXing.Net.Mobile (Android and Forms.Android; the scanner reads the code the
// device shows its camera), FFImageLoading.Forms.Platform, Stormlion.PhotoBrowser.Droid and Acr.UserDialogs'
// UserDialogs.Init(Activity). They record that they were initialised; every permission asked is already granted
// (see Context).
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Permission = Android.Content.PM.Permission;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        /// <summary>
        /// What the app opens is shown on the device; Plugin.Media takes and picks through MediaPicker, which gives
        /// the device's sample file.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
            DeviceHooks.Open = (kind, uri) =>
            {
                global::Android.Phone.Open(kind, uri);
                return true;
            };
            Plugin.Media.MediaImplementation.Chooser = async request =>
                (await (request.EndsWith("video") ? MediaPicker.CaptureVideoAsync() : MediaPicker.PickPhotoAsync()))?.FullPath;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace Plugin.InputKit.Platforms.Droid
{
    public static class Config
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace ZXing.Mobile
{
    /// <summary>
    /// The camera scanner: it reads what the device's camera is shown (Camera), null when the user cancels.
    /// </summary>
    public class MobileBarcodeScanner
    {
        public static Application Application { get; private set; }

        /// <summary>
        /// Set by the device: the text of the code held in front of the camera.
        /// </summary>
        public static Func<string> Camera { get; set; }

        public static void Initialize(Application application) => Application = application;

        public Task<Result> Scan() =>
            Task.FromResult(Camera?.Invoke() is string text ? new Result(text, null, null, BarcodeFormat.QR_CODE) : null);
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer) => IsInitialized = true;
    }
}

namespace Stormlion.PhotoBrowser.Droid
{
    public static class Platform
    {
        public static Activity Activity { get; private set; }

        public static void Init(Activity activity) => Activity = activity;
    }
}

namespace Acr.UserDialogs
{
    public static class UserDialogsActivity
    {
        extension(UserDialogs)
        {
            /// <summary>
            /// UserDialogs.Init(Activity) of the Android package; the stand-in dialogs need no activity.
            /// </summary>
            public static void Init(Activity activity)
            {
            }
        }
    }
}
