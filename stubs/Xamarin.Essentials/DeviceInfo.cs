// Stands in for Xamarin.Essentials.DeviceInfo: the device stand-in is an Android phone.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// What the device is.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// The Android version, from DeviceHooks.
        /// </summary>
        public static Version Version => DeviceHooks.OsVersion;
    }
}
