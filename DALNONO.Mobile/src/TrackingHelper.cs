/*
 * Prefixes each tracked name with its kind (View, Action or Exception) and passes it with its
 * properties to CurrentTracker, which writes to the debug log unless another tracker is set.
 * Exception events copy the given properties and add the message and whether the error was silent.
 * The file also holds a helper that refills a list of map pins.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Contracts;
using DALNONO.Mobile.Helpers;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile
{
    /// <summary>
    /// Records screen views, user actions and handled errors through the current event tracker.
    /// </summary>
    public static class TrackingHelper
    {
        /// <summary>
        /// Settable so another IEventTracker can be swapped in; every Track method reads it at call
        /// time.
        /// </summary>
        public static IEventTracker CurrentTracker { get; set; } = new EventTracker();

        public static void TrackViewEvent(string viewName, Dictionary<string, string> properties = null)
        {
            // The returned task is dropped, so the caller does not wait for the tracker to finish.
            TrackViewEventAsync(viewName, properties);
        }

        public static Task TrackViewEventAsync(string viewName, Dictionary<string, string> properties = null)
        {
            return CurrentTracker.TrackAsync("View " + viewName, properties);
        }

        public static void TrackActionEvent(string actionName, Dictionary<string, string> properties = null)
        {
            CurrentTracker.TrackAsync("Action " + actionName, properties);
        }

        public static void TrackExceptionEvent(string message, string source, bool isSilent = false, Dictionary<string, string> properties = null)
        {
            // Copied so the caller's dictionary is not changed; Message and Silent then overwrite
            // entries of the same names, and isSilent true is stored as "True".
            var data = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
            data["Message"] = message;
            data["Silent"] = isSilent.ToString();
            CurrentTracker.TrackAsync("Exception " + source, data);
        }

        /// <summary>
        /// Replaces the map's pins with the given ones; null leaves no pins.
        /// </summary>
        public static void AddRange(IList<Pin> pins, List<Pin> items)
        {
            // Clearing first makes this a replace rather than an append.
            pins.Clear();
            foreach (var pin in items ?? new List<Pin>())
            {
                pins.Add(pin);
            }
        }
    }
}
