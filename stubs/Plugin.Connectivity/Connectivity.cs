// Stands in for Plugin.Connectivity's IConnectivity implementation.
namespace Plugin.Connectivity
{
    /// <summary>
    /// Connectivity state of the device.
    /// </summary>
    public class Connectivity
    {
        /// <summary>
        /// True when a network is reachable; the stand-in device is always online.
        /// </summary>
        public bool IsConnected => true;
    }
}
