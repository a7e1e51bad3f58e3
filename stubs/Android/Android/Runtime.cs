// Stands in for Android.Runtime, the Android manifest constants and Android.Util of Mono.Android.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Marks a parameter that the binding turned into an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>
    /// Updates the ids of the designer's Resource classes; here the ids are already final.
    /// </summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    /// <summary>
    /// Names of the permissions an app declares in its manifest.
    /// </summary>
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Util
{
    /// <summary>
    /// android.util.Log (only its name: the head imports the namespace).
    /// </summary>
    public static class Log
    {
    }
}
