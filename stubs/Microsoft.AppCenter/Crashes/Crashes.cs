// Stands in for Microsoft.AppCenter.Crashes' Crashes service: tracked errors are kept, not sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The crash and error reporting service.
    /// </summary>
    public class Crashes
    {
        public static List<KeyValuePair<Exception, IDictionary<string, string>>> Errors { get; } = new List<KeyValuePair<Exception, IDictionary<string, string>>>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (Errors)
            {
                Errors.Add(new KeyValuePair<Exception, IDictionary<string, string>>(exception, properties));
            }
        }
    }
}
