// Stands in for Plugin.Media's CrossMedia entry point.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    /// <summary>
    /// Holds the one media service of the app.
    /// </summary>
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }
}
