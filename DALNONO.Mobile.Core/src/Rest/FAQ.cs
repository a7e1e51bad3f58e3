/*
 * Operation group for the FAQ endpoints. Each method forwards a GET with a fixed relative path to
 * Client.SendAsync, passing null for the two arguments between the path and the headers. It
 * returns the full HttpOperationResponse, which the caller must dispose.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// GET api/FAQ and api/FAQ/ConferenceRooms.
    /// </summary>
    public class FAQ : IFAQ
    {
        /// <summary>
        /// Client can be set only here, so the group stays tied to the DALNONOWeb instance it is
        /// given.
        /// </summary>
        public FAQ(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        public Task<HttpOperationResponse<IList<FAQEntity>>> FAQsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            return Client.SendAsync<IList<FAQEntity>>(HttpMethod.Get, "api/FAQ", null, null, customHeaders, cancellationToken);
        }

        /// <summary>
        /// Works like FAQsWithHttpMessagesAsync, but against the ConferenceRooms sub-path, and its
        /// Body is typed as a list of ConferenceRoomEntity.
        /// </summary>
        public Task<HttpOperationResponse<IList<ConferenceRoomEntity>>> ConferenceRoomsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            return Client.SendAsync<IList<ConferenceRoomEntity>>(HttpMethod.Get, "api/FAQ/ConferenceRooms", null, null, customHeaders, cancellationToken);
        }
    }
}
