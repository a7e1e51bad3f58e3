// Stands in for Plugin.Media's IMedia (only the members the app calls).
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Taking and picking photos and videos.
    /// </summary>
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        bool IsTakeVideoSupported { get; }

        bool IsPickVideoSupported { get; }

        /// <returns>The photo, or null when cancelled.</returns>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        /// <returns>The video, or null when cancelled.</returns>
        Task<MediaFile> PickVideoAsync();
    }
}
