/*
 * Declares an asynchronous contract for recording a named event, with extra data given either as
 * text or as string pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Contracts
{
    public interface IEventTracker
    {
        Task TrackAsync(string customEvent, string extraData);
        Task TrackAsync(string customEvent, Dictionary<string, string> extraData);
    }
}
