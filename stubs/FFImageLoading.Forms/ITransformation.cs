// Stands in for FFImageLoading's ITransformation (in the core FFImageLoading assembly there).
namespace FFImageLoading.Work
{
    /// <summary>
    /// A change applied to an image after it is loaded.
    /// </summary>
    public interface ITransformation
    {
        /// <summary>
        /// Names the transformation in cache keys.
        /// </summary>
        string Key { get; }
    }
}
