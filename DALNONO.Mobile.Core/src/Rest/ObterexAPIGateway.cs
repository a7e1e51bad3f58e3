/*
 * Talks to the service-portal gateway. Each public operation turns its arguments into a relative
 * path. The private GetAsync adds the two Obterex headers, resolves the path against BaseUri and
 * sends a GET through RestRequest, using one shared default JsonSerializerSettings. Answers follow
 * RestRequest's rules, so a 404 gives a null body and other failures throw HttpOperationException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// The service-portal gateway over HTTP: GET rest/onboarding/{code}, rest/portals/{code},
    /// rest/portals/{code}/news and rest/portals/{code}/contacts below BaseUri (camelCase JSON).
    /// </summary>
    public class ObterexAPIGateway : ServiceClient<ObterexAPIGateway>, IObterexAPIGateway
    {
        /// <summary>
        /// Plain Newtonsoft defaults are used in both directions, and field names come from the
        /// JsonProperty attributes on the models.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings();

        /// <summary>
        /// The base URI of the service.
        /// </summary>
        public Uri BaseUri { get; set; } = new Uri(BackendAddress.Resolve("https://serviceportal.example/"));

        /// <param name='handlers'>
        /// Optional. The delegating handlers to add to the http client pipeline.
        /// </param>
        public ObterexAPIGateway(params DelegatingHandler[] handlers) : base(handlers)
        {
        }

        public Task<HttpOperationResponse<IList<PortalCodeObjItem>>> GetOnboardingCodeWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string onboardingCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // Uri.EscapeDataString throws ArgumentNullException on a null code, so no request is
            // sent without one. The same holds for every portalCode below.
            return GetAsync<IList<PortalCodeObjItem>>("rest/onboarding/" + Uri.EscapeDataString(onboardingCode), obterexSuppressLoginRedirect, obterexSpApiKey, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<PortalObj>> GetPortalInfoWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            return GetAsync<PortalObj>("rest/portals/" + Uri.EscapeDataString(portalCode), obterexSuppressLoginRedirect, obterexSpApiKey, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<IList<NewsListObjItem>>> GetAllNewsWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, int? take = default, int? skip = default, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // Only the values given enter the query: take 10 and skip 20 give
            // /news?take=10&skip=20, skip 20 alone gives /news?skip=20, and neither gives plain
            // /news.
            var query = new List<string>();
            if (take != null)
            {
                query.Add("take=" + take);
            }
            if (skip != null)
            {
                query.Add("skip=" + skip);
            }
            var path = "rest/portals/" + Uri.EscapeDataString(portalCode) + "/news" + (query.Count > 0 ? "?" + string.Join("&", query) : string.Empty);
            return GetAsync<IList<NewsListObjItem>>(path, obterexSuppressLoginRedirect, obterexSpApiKey, customHeaders, cancellationToken);
        }

        public Task<HttpOperationResponse<IList<ContactsListObjItem>>> GetAllContactsWithHttpMessagesAsync(bool obterexSuppressLoginRedirect, string obterexSpApiKey, string portalCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            return GetAsync<IList<ContactsListObjItem>>("rest/portals/" + Uri.EscapeDataString(portalCode) + "/contacts", obterexSuppressLoginRedirect, obterexSpApiKey, customHeaders, cancellationToken);
        }

        /// <summary>
        /// Every operation goes through here, and it sends no bearer token and no body.
        /// </summary>
        private Task<HttpOperationResponse<T>> GetAsync<T>(string path, bool suppressLoginRedirect, string apiKey, Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken)
        {
            // Copying the caller's dictionary keeps the two headers added next out of it.
            var headers = customHeaders == null ? new Dictionary<string, List<string>>() : new Dictionary<string, List<string>>(customHeaders);
            // The indexer replaces any same-named entries the caller passed, and the flag is sent
            // as lowercase true or false.
            headers["Obterex-Suppress-Login-Redirect"] = new List<string> { suppressLoginRedirect ? "true" : "false" };
            headers["Obterex-Sp-ApiKey"] = new List<string> { apiKey };
            // Forcing exactly one trailing slash makes the path append to BaseUri. Without it, a
            // base ending in /api would resolve rest/... as a sibling of api and drop that
            // segment.
            var uri = new Uri(new Uri(BaseUri.AbsoluteUri.TrimEnd('/') + "/"), path);
            return RestRequest.SendAsync<T>(HttpClient, HttpMethod.Get, uri, JsonSettings, JsonSettings, null, null, headers, cancellationToken);
        }
    }
}
