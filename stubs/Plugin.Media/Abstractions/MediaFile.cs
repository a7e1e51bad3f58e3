// Stands in for Plugin.Media's MediaFile.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// A photo or video file on the device.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
