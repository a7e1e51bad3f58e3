/*
 * Each method takes the two gateway header values first, then the onboarding or portal code, then
 * optional custom headers and a cancellation token. Each returns the whole HttpOperationResponse
 * with a typed Body.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Client of the service-portal gateway: onboarding codes, portals, news and contacts. Every
    /// operation sends the Obterex-Suppress-Login-Redirect and Obterex-Sp-ApiKey headers.
    /// </summary>
    public interface IObterexAPIGateway
    {
        /// <summary>
        /// Looks up portals by onboarding code; the result is a list, so one code can match several
        /// portals or none.
        /// </summary>
        Task<HttpOperationResponse<IList<PortalCodeObjItem>>> GetOnboardingCodeWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string onboardingCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<PortalObj>> GetPortalInfoWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// take and skip are nullable paging values that default to null. For example, with ten
        /// items per page and pages counted from zero, page 2 is read with take 10 and skip 20.
        /// </summary>
        Task<HttpOperationResponse<IList<NewsListObjItem>>> GetAllNewsWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, int? take = default, int? skip = default, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);

        Task<HttpOperationResponse<IList<ContactsListObjItem>>> GetAllContactsWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
