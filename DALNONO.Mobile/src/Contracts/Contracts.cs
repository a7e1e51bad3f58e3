using System.Threading.Tasks;

namespace DALNONO.Mobile.Contracts
{
    /// <summary>
    /// Performs push registration; it returns nothing, so callers get no result from it.
    /// </summary>
    public interface IPushRegistrator
    {
        void Register();
    }

    /// <summary>
    /// The scanned text comes back asynchronously from the Task.
    /// </summary>
    public interface IBarcodeScanningService
    {
        Task<string> ScanAsync();
    }

    public interface IIPhoneFeatureService
    {
        /// <summary>
        /// Check if a uri can be opend
        /// </summary>
        /// <param name="url">the url like "dalnono://app/index"</param>
        bool CanOpenUrl(string url);
    }
}
