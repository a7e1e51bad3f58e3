using System.Threading.Tasks;
using DALNONO.Mobile.Contracts;
using ZXing.Mobile;

namespace DALNONO.Mobile.Droid.Services
{
    /// <summary>
    /// Scans a code with the camera through ZXing; null when the user cancels.
    /// </summary>
    public class BarcodeScanningService : IBarcodeScanningService
    {
        public async Task<string> ScanAsync() => (await new MobileBarcodeScanner().Scan())?.Text;
    }
}
