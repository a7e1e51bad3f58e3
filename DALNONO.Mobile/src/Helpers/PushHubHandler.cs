using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Helpers
{
    /// <summary>
    /// Registers the device's push token with the backend's push hub for the current portal. The
    /// base address comes already pointed at the configured backend (ConstDefinition.BackendUri).
    /// </summary>
    public class PushHubHandler
    {
        private readonly string baseUrl;

        public PushHubHandler(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        /// <summary>
        /// Posts the token, its platform ("Fcm" or "Apns") and the portal as tag; returns the
        /// registration id.
        /// </summary>
        public async Task<string> RegisterForPushAsync(string handle, string platform, string portalCode, string accessToken)
        {
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, baseUrl.TrimEnd('/') + "/api/push/register"))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var body = JsonConvert.SerializeObject(new { handle, platform, tags = new[] { portalCode } });
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                var response = await client.SendAsync(request);
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
