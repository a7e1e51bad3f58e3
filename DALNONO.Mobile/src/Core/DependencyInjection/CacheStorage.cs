namespace DALNONO.Mobile.Core.DependencyInjection
{
    /// <summary>
    /// The app's data cache. MonkeyCache's Barrel writes every entry to its file when it is added,
    /// so a flush finds nothing left to write.
    /// </summary>
    public class CacheStorage
    {
        public void Flush()
        {
        }
    }
}
