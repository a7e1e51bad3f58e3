/*
 * Passes room lookups and room bookings to the meeting-room part of the ICMWWeb client and returns
 * the client's results unchanged.
 */
using DALNONO.Mobile.Core.Extensions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    public class PronestorService
    {
        private ICMWWeb _client;
        public PronestorService(ICMWWeb client)
        {
            _client = client;
        }

        public async Task<MeetingRooms> GetRoomsAsync(string site)
        {
            // The site code sent to the client is Settings.CurrentPortalName in lower case, so a
            // portal name "North" is sent as "north". If that setting is null, ToLower throws
            // before any request is made.
            var siteCode = Settings.CurrentPortalName.ToLower();
            return await _client.Meetingroom.GetRoomsAsync(siteCode);
        }

        public async Task<string> BookRoomAsync(BookingRequest bookingRequest)
        {
            return await _client.Meetingroom.BookRoomAsync(bookingRequest);
        }
    }
}
