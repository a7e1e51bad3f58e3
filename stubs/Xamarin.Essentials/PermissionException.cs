// Stands in for Xamarin.Essentials.PermissionException.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Thrown when a permission the call needs was not granted.
    /// </summary>
    public class PermissionException : UnauthorizedAccessException
    {
    }
}
