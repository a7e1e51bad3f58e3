/*
 * Builds HttpClient instances for the backend API on a fresh BackendAddressHandler, picking the
 * base address and the subscription key header from the requested client type.
 */
using System;
using System.Net.Http;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
namespace DALNONO.Mobile.Core.Services
{
    /// <summary>
    /// Both client types use the same base address and differ only in the subscription key header.
    /// </summary>
    public class HttpClientFacotry : IHttpClientFacotry
    {
        public HttpClient CreateSecureClient(HttpclientType clientType = HttpclientType.ApiManagment)
        {
            // The caller owns the returned client and disposes it, as ParkingSpotService does with
            // a using block.
            var client = new HttpClient(new BackendAddressHandler());

            // Only PeopleAtObterex gets its own key; every other value, including the default
            // ApiManagment, takes the else branch.
            if (clientType == HttpclientType.PeopleAtObterex)
            {
                client.BaseAddress = new Uri(ConstDefinition.ApiManagementService);
                client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", ConstDefinition.PeopleAtObterexSubscriptionKey);
            }
            else
            {
                client.BaseAddress = new Uri(ConstDefinition.ApiManagementService);
                client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", ConstDefinition.ApiManagementServiceHeaderKey);

            }
            return client;
        }
    }
}
