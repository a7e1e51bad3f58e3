// Stands in for Xamarin.Essentials.FeatureNotSupportedException.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Thrown when the device lacks a feature.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
