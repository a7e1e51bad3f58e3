/*
 * Builds the two meeting-room requests as paths below the DALNONOWeb client and passes them to
 * RestRequest. Neither call sends a token, so no Authorization header is set.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// GET api/Meetingroom/GetRooms?site= and POST api/Meetingroom/BookRoom; a refused booking
    /// throws HttpOperationException.
    /// </summary>
    public class Meetingroom : IMeetingroom
    {
        public Meetingroom(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        public Task<HttpOperationResponse<MeetingRooms>> GetRoomsWithHttpMessagesAsync(string site, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // A null site is sent as an empty value, and escaping turns a site A&B into site=A%26B
            // so the value cannot split the query.
            return Client.SendAsync<MeetingRooms>(HttpMethod.Get, "api/Meetingroom/GetRooms?site=" + Uri.EscapeDataString(site ?? ""), null, null, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<string>> BookRoomWithHttpMessagesAsync(BookingRequest bookingRequest, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // The booking request goes out as the JSON body, and the answer comes back as a string
            // whether it arrives quoted or as plain text.
            return Client.SendAsync<string>(HttpMethod.Post, "api/Meetingroom/BookRoom", null, bookingRequest, customHeaders, cancellationToken);
        }
    }
}
