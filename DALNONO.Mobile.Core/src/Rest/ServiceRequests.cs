/*
 * Builds the two service-request reads as paths below the DALNONOWeb client and sends them through
 * RestRequest, with the token as bearer.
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
    /// GET api/ServiceRequests?pageNumber= and api/ServiceRequests/{itemId}.
    /// </summary>
    public class ServiceRequests : IServiceRequests
    {
        public ServiceRequests(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }

        public Task<HttpOperationResponse<ServiceRequestsEntity>> GetServiceRequestsWithHttpMessagesAsync(string token, string pageNumber, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // A null page number is sent as 0. The value is escaped but not checked to be numeric.
            return Client.SendAsync<ServiceRequestsEntity>(HttpMethod.Get, "api/ServiceRequests?pageNumber=" + Uri.EscapeDataString(pageNumber ?? "0"), token, null, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<ServiceRequestDetailEntity>> GetServiceRequestsDetailWithHttpMessagesAsync(string token, string itemId, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // Escaping keeps an id that contains a slash in one path segment, and a null id throws
            // ArgumentNullException before anything is sent.
            return Client.SendAsync<ServiceRequestDetailEntity>(HttpMethod.Get, "api/ServiceRequests/" + Uri.EscapeDataString(itemId), token, null, customHeaders, cancellationToken);
        }
    }
}
