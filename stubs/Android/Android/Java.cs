// Stands in for the Java bindings (Java.Lang, Java.IO) of Mono.Android.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Base of every bound Java type.
    /// </summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// java.lang.System.
    /// </summary>
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.IO
{
    /// <summary>
    /// java.io.File (only its name: the head imports the namespace).
    /// </summary>
    public class File : Java.Lang.Object
    {
    }
}
