/*
 * Implements the event tracker by writing each event name and its extra data as one line to the
 * debug log, turning a dictionary of extra data into a single string first.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Contracts;

namespace DALNONO.Mobile.Helpers
{
    /// <summary>
    /// Records usage events in the debug log.
    /// </summary>
    public class EventTracker : IEventTracker
    {
        public Task TrackAsync(string customEvent, string extraData)
        {
            Debug.WriteLine($"Event {customEvent}: {extraData}");
            return Task.CompletedTask;
        }

        public Task TrackAsync(string customEvent, Dictionary<string, string> extraData)
        {
            // A null dictionary is passed on as null, so the line ends in an empty value; {a=1,
            // b=2} becomes "a=1, b=2".
            return TrackAsync(customEvent, extraData == null ? null : string.Join(", ", extraData.Select(d => d.Key + "=" + d.Value)));
        }
    }
}
