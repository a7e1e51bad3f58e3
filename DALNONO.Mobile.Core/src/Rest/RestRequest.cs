/*
 * Turns one operation into an HttpRequestMessage, sends it and maps the answer. The DALNONOWeb
 * overload resolves a relative path and takes the client's HttpClient and JSON settings, then
 * delegates to the general overload, which ObterexAPIGateway also calls. The returned
 * HttpOperationResponse holds the request and the response, and the caller disposes it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Sends one REST operation of the clients and reads its JSON answer.
    /// </summary>
    internal static class RestRequest
    {
        /// <summary>
        /// Sends an operation of a DALNONOWeb group to a path below the client's BaseUri; a token is
        /// sent as bearer.
        /// </summary>
        internal static Task<HttpOperationResponse<T>> SendAsync<T>(this DALNONOWeb client, HttpMethod method, string path, string token, object body, Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken)
        {
            // The one-slash rule appends the path below BaseUri instead of replacing its last
            // segment.
            var baseUri = new Uri(client.BaseUri.AbsoluteUri.TrimEnd('/') + "/");
            return SendAsync<T>(client.HttpClient, method, new Uri(baseUri, path), client.SerializationSettings, client.DeserializationSettings, token, body, customHeaders, cancellationToken);
        }

        /// <summary>
        /// A 404 answer gives a null body, any other failure throws HttpOperationException. A string
        /// body may come as JSON string or as plain text.
        /// </summary>
        internal static async Task<HttpOperationResponse<T>> SendAsync<T>(HttpClient httpClient, HttpMethod method, Uri uri, JsonSerializerSettings serialization, JsonSerializerSettings deserialization, string token, object body, Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(method, uri);
            // A null token sends no Authorization header, so calls that pass null stay anonymous.
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            if (customHeaders != null)
            {
                foreach (var header in customHeaders)
                {
                    // Headers that the request's header collection refuses are skipped without
                    // error.
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            if (body != null)
            {
                // The body is sent as UTF-8 JSON using the serialization settings.
                request.Content = new StringContent(SafeJsonConvert.SerializeObject(body, serialization), Encoding.UTF8, "application/json");
            }
            var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The content is read before the status check, so a thrown HttpOperationException
            // carries the answer text.
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.NotFound)
            {
                throw new HttpOperationException($"Operation returned an invalid status code '{response.StatusCode}'")
                {
                    Request = new HttpRequestMessageWrapper(request, null),
                    Response = new HttpResponseMessageWrapper(response, content)
                };
            }
            var result = new HttpOperationResponse<T> { Request = request, Response = response };
            if (response.IsSuccessStatusCode && !string.IsNullOrEmpty(content))
            {
                // For T string, an answer ok is returned as it is, while "ok" is JSON-decoded to
                // ok; every other type goes through the deserializer. A 404 or empty answer leaves
                // Body null.
                result.Body = typeof(T) == typeof(string) && !content.TrimStart().StartsWith("\"")
                    ? (T)(object)content
                    : SafeJsonConvert.DeserializeObject<T>(content, deserialization);
            }
            return result;
        }
    }
}
