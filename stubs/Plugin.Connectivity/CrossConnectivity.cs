// Stands in for Plugin.Connectivity's CrossConnectivity: the device is always online here.
namespace Plugin.Connectivity
{
    /// <summary>
    /// Entry point to the connectivity state of the device.
    /// </summary>
    public static class CrossConnectivity
    {
        /// <summary>
        /// The connectivity of this device.
        /// </summary>
        public static Connectivity Current { get; } = new Connectivity();
    }
}
