/*
 * Gives callers the bodies of the meeting-room operations directly. Each method awaits the full
 * response with ConfigureAwait(false), returns its Body and disposes the response through the
 * using block.
 */
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Rest
{
    public static class MeetingroomExtensions
    {
        public static async Task<MeetingRooms> GetRoomsAsync(this IMeetingroom operations, string site, CancellationToken cancellationToken = default)
        {
            // With the Meetingroom implementation, a 404 answer yields null here instead of an
            // exception.
            using (var _result = await operations.GetRoomsWithHttpMessagesAsync(site, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        /// <summary>
        /// A non-empty answer means the room is booked.
        /// </summary>
        public static async Task<string> BookRoomAsync(this IMeetingroom operations, BookingRequest bookingRequest, CancellationToken cancellationToken = default)
        {
            // An empty answer also gives null.
            using (var _result = await operations.BookRoomWithHttpMessagesAsync(bookingRequest, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
