using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Helpers
{
    /// <summary>
    /// Sends every request of an HttpClient to the address BackendAddress.Resolve gives for it, so
    /// that clients with a base address and relative paths reach the same backend.
    /// </summary>
    public class BackendAddressHandler : DelegatingHandler
    {
        public BackendAddressHandler() : base(new HttpClientHandler())
        {
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.RequestUri = new System.Uri(BackendAddress.Resolve(request.RequestUri.AbsoluteUri));
            return base.SendAsync(request, cancellationToken);
        }
    }
}
