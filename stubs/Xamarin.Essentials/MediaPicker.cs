// Stands in for Xamarin.Essentials.MediaPicker: the file is chosen by the device stand-in through DeviceHooks.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Lets the user pick or capture a photo or video.
    /// </summary>
    public static class MediaPicker
    {
        /// <summary>
        /// The picked photo, or null when the user cancelled.
        /// </summary>
        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(DeviceHooks.PickFile("photo"));

        /// <summary>
        /// The captured video, or null when the user cancelled.
        /// </summary>
        public static Task<FileResult> CaptureVideoAsync() => Task.FromResult(DeviceHooks.PickFile("video"));
    }
}
