/*
 * Downloads a page's raw text with an HttpClient whose default headers carry the API key, the
 * current portal code and a login-redirect suppression flag.
 */
using System.Net.Http;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.Services
{
    public class CustomizedHeaderWebRequestService
    {
        private HttpClient client;

        public CustomizedHeaderWebRequestService()
        {
            // Header values are read once here, so a later portal change is not seen by an
            // existing instance.
            client = new HttpClient();
            client.DefaultRequestHeaders.Add("Obterex-Sp-ApiKey", ConstDefinition.ServicePortalAPIKey);
            client.DefaultRequestHeaders.Add("Obterex-Sp-PortalCode", Settings.CurrentPortalName);
            client.DefaultRequestHeaders.Add("Obterex-Suppress-Login-Redirect", "true");
        }

        public async Task<string> GetHtmlCode(string Url)
        {
            // GetStringAsync throws on a non-success HTTP status.
            return await client.GetStringAsync(Url);
        }
    }
}
