/*
 * Contract of the meeting-room operation group. One call reads the rooms of a site; the other
 * sends a BookingRequest and returns the response body as a plain string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    public interface IMeetingroom
    {
        Task<HttpOperationResponse<MeetingRooms>> GetRoomsWithHttpMessagesAsync(string site, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<string>> BookRoomWithHttpMessagesAsync(BookingRequest bookingRequest, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
