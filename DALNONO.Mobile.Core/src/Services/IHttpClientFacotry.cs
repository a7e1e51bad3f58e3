/*
 * Builds a secure HttpClient for the requested HttpclientType value.
 */
using System.Net.Http;

namespace DALNONO.Mobile.Core.Services
{
    public interface IHttpClientFacotry
    {
        HttpClient CreateSecureClient(HttpclientType clientType);
    }
}
