// Stands in for Plugin.Media's StoreCameraMediaOptions.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Where a taken photo is stored; the defaults are used.
    /// </summary>
    public class StoreCameraMediaOptions
    {
    }
}
