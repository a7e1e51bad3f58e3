// Stands in for Xamarin.Essentials.FeatureNotEnabledException.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Thrown when a feature of the device is switched off.
    /// </summary>
    public class FeatureNotEnabledException : InvalidOperationException
    {
    }
}
