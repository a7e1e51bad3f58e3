/*
 * Contract of the FAQ operation group, implemented by FAQ. Both methods take optional extra
 * headers and a cancellation token, and return the whole HTTP response with a typed Body.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    public interface IFAQ
    {
        Task<HttpOperationResponse<IList<FAQEntity>>> FAQsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<IList<ConferenceRoomEntity>>> ConferenceRoomsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
