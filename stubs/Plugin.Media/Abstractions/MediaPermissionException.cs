// Stands in for Plugin.Media's MediaPermissionException.
using System;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Thrown when the camera or storage permission is refused.
    /// </summary>
    public class MediaPermissionException : Exception
    {
        public MediaPermissionException(string message = "Permission to the camera or storage was refused")
            : base(message)
        {
        }
    }
}
