/*
 * Passes service-request list and detail lookups, with the caller's MWPToken, to the
 * ServiceRequests part of the ICMWWeb client and returns its results unchanged.
 */
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using System.Threading.Tasks;


namespace DALNONO.Mobile.Core.Services
{
    public class ServiceRequestsService
    {
        private ICMWWeb restService;

        public ServiceRequestsService(ICMWWeb restService)
        {
            this.restService = restService;
        }

        /// <summary>
        /// The page number is a string and defaults to "0" when the caller gives none.
        /// </summary>
        public async Task<ServiceRequestsEntity> GetServiceRequests(string MWPToken, string pageNumber = "0")
        {
            return await restService.ServiceRequests.GetServiceRequestsAsync(MWPToken, pageNumber);
        }

        public async Task<ServiceRequestDetailEntity> GetServiceRequestsDetail(string MWPToken, string itemId)
        {
            return await restService.ServiceRequests.GetServiceRequestsDetailAsync(MWPToken, itemId);
        }
    }
}
