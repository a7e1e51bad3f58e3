/*
 * Wraps an HTTP send so that every request gets an Authorization header holding the exact string
 * given to the constructor, then forwards the request through an HttpClient the handler owns and
 * returns that client's response task.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    class BearerMessageHandler : HttpMessageHandler
    {
        private string token;
        private HttpClient client;

        public BearerMessageHandler(string authorizationValue)
        {
            // The value is added as the whole header value, so any scheme prefix such as "Bearer "
            // must already be part of it.
            token = authorizationValue;
            client = new HttpClient();
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Add("Authorization", token);
            return client.SendAsync(request, cancellationToken);
        }

    }
}
