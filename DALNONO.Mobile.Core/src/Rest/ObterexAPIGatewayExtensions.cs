using DALNONO.Mobile.Core.Rest.Models;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Extension methods for ObterexAPIGateway.
    /// </summary>
    public static class ObterexAPIGatewayExtensions
    {
            /// <summary>
            /// Get onboarding code
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='onboardingCode'>
            /// </param>
            public static System.Collections.Generic.IList<PortalCodeObjItem> GetOnboardingCode(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string onboardingCode)
            {
                // Blocks the calling thread until the request finishes, so calling this from a
                // thread with a single-threaded synchronization context can deadlock unless the
                // async chain never resumes on that context. GetResult rethrows the original
                // exception rather than wrapping it in an AggregateException.
                return operations.GetOnboardingCodeAsync(obterexSuppressLoginRedirect, obterexSpApiKey, onboardingCode).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get onboarding code
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='onboardingCode'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async Task<System.Collections.Generic.IList<PortalCodeObjItem>> GetOnboardingCodeAsync(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string onboardingCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // Passing null for the custom headers sends only the two named header values.
                // ConfigureAwait(false) lets the continuation run on any thread, which is what
                // keeps the blocking wrapper above from waiting on a context it is itself holding.
                using (var _result = await operations.GetOnboardingCodeWithHttpMessagesAsync(obterexSuppressLoginRedirect, obterexSpApiKey, onboardingCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The body is returned from inside the using block, so the response wrapper is
                    // disposed as soon as this method returns. Callers get the deserialized list
                    // only and never see the status code or the raw response.
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get portal info
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='portalCode'>
            /// </param>
            public static PortalObj GetPortalInfo(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode)
            {
                // Same blocking pattern as the other synchronous wrappers; any exception from the
                // async call surfaces here unwrapped.
                return operations.GetPortalInfoAsync(obterexSuppressLoginRedirect, obterexSpApiKey, portalCode).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get portal info
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='portalCode'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async Task<PortalObj> GetPortalInfoAsync(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The portal code is forwarded as given. Any check for null or empty values, and
                // any error status, is handled by the WithHttpMessages call, not here.
                using (var _result = await operations.GetPortalInfoWithHttpMessagesAsync(obterexSuppressLoginRedirect, obterexSpApiKey, portalCode, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get all news
            /// </summary>
            /// <remarks>
            /// Returns a list of portal news items. News items can be filtered and sorted
            /// by OData v3 query syntax.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='portalCode'>
            /// </param>
            /// <param name='take'>
            /// </param>
            /// <param name='skip'>
            /// </param>
            public static System.Collections.Generic.IList<NewsListObjItem> GetAllNews(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, int? take = default(int?), int? skip = default(int?))
            {
                // A take or skip left null is passed through as null, so the caller does not
                // choose a page size or an offset here.
                return operations.GetAllNewsAsync(obterexSuppressLoginRedirect, obterexSpApiKey, portalCode, take, skip).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get all news
            /// </summary>
            /// <remarks>
            /// Returns a list of portal news items. News items can be filtered and sorted
            /// by OData v3 query syntax.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='portalCode'>
            /// </param>
            /// <param name='take'>
            /// </param>
            /// <param name='skip'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async Task<System.Collections.Generic.IList<NewsListObjItem>> GetAllNewsAsync(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, int? take = default(int?), int? skip = default(int?), CancellationToken cancellationToken = default(CancellationToken))
            {
                // Take and skip are passed on unchanged and paging is left to the service. With
                // take 10 and skip 20, for example, the caller would ask for the third page of ten
                // items.
                using (var _result = await operations.GetAllNewsWithHttpMessagesAsync(obterexSuppressLoginRedirect, obterexSpApiKey, portalCode, take, skip, null, cancellationToken).ConfigureAwait(false))
                {
                    // The HTTP response is released when this using block ends, but the returned
                    // list stays usable because it is already deserialized.
                    return _result.Body;
                }
            }

            /// <summary>
            /// Get all contacts
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='portalCode'>
            /// </param>
            public static System.Collections.Generic.IList<ContactsListObjItem> GetAllContacts(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode)
            {
                // Blocks until all contacts have been fetched. This call takes no paging
                // arguments, so the whole list comes back in one response.
                return operations.GetAllContactsAsync(obterexSuppressLoginRedirect, obterexSpApiKey, portalCode).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Get all contacts
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='obterexSuppressLoginRedirect'>
            /// </param>
            /// <param name='obterexSpApiKey'>
            /// </param>
            /// <param name='portalCode'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async Task<System.Collections.Generic.IList<ContactsListObjItem>> GetAllContactsAsync(this IObterexAPIGateway operations, bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // No custom headers are added. Cancelling the token cancels the underlying HTTP
                // request.
                using (var _result = await operations.GetAllContactsWithHttpMessagesAsync(obterexSuppressLoginRedirect, obterexSpApiKey, portalCode, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

    }
}
