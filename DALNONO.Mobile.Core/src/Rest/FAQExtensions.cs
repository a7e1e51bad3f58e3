/*
 * Shortcuts over IFAQ that send no custom headers and return only the deserialized Body.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Rest
{
    public static class FAQExtensions
    {
        public static async Task<IList<FAQEntity>> FAQsAsync(this IFAQ operations, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the method resume without the caller's synchronization
            // context. The using block disposes the response once Body has been read, so status
            // and headers never reach the caller.
            using (var _result = await operations.FAQsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        public static async Task<IList<ConferenceRoomEntity>> ConferenceRoomsAsync(this IFAQ operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.ConferenceRoomsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
