/*
 * Gives callers the service-request bodies directly. Each method awaits the operation with
 * ConfigureAwait(false), returns its Body and disposes the response via using, so status and
 * headers are not available here.
 */
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Rest
{
    public static class ServiceRequestsExtensions
    {
        /// <summary>
        /// With the ServiceRequests implementation, a 404 answer comes back as null rather than
        /// throwing.
        /// </summary>
        public static async Task<ServiceRequestsEntity> GetServiceRequestsAsync(this IServiceRequests operations, string token, string pageNumber, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetServiceRequestsWithHttpMessagesAsync(token, pageNumber, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }

        public static async Task<ServiceRequestDetailEntity> GetServiceRequestsDetailAsync(this IServiceRequests operations, string token, string itemId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetServiceRequestsDetailWithHttpMessagesAsync(token, itemId, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
