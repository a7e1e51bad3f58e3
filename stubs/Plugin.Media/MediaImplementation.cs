// Stands in for Plugin.Media's platform implementation: taking or picking is answered by whoever
// plays the device (Chooser); without one there is no camera or gallery.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    /// <summary>
    /// Camera and gallery answered by the device.
    /// </summary>
    public class MediaImplementation : IMedia
    {
        /// <summary>
        /// Given "take-photo" or "pick-video", returns the path of the file the user chose, or null
        /// when the user cancels.
        /// </summary>
        public static Func<string, Task<string>> Chooser { get; set; }

        public bool IsCameraAvailable => Chooser != null;

        public bool IsTakePhotoSupported => Chooser != null;

        public bool IsPickPhotoSupported => Chooser != null;

        public bool IsTakeVideoSupported => Chooser != null;

        public bool IsPickVideoSupported => Chooser != null;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Choose("take-photo");

        public Task<MediaFile> PickVideoAsync() => Choose("pick-video");

        private static async Task<MediaFile> Choose(string request)
        {
            var path = Chooser == null ? null : await Chooser(request);
            return path == null ? null : new MediaFile(path);
        }
    }
}
