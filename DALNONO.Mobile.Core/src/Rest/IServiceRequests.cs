/*
 * Contract of the service-request operation group. One call reads a page of requests and the other
 * reads the detail of one item. Both take the token as an explicit argument, and the page number
 * and item id are passed as strings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    public interface IServiceRequests
    {
        Task<HttpOperationResponse<ServiceRequestsEntity>> GetServiceRequestsWithHttpMessagesAsync(string token, string pageNumber, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<ServiceRequestDetailEntity>> GetServiceRequestsDetailWithHttpMessagesAsync(string token, string itemId, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
