/*
 * Asks the API management service to translate an update or a news item into the device language
 * and returns the translated text. If that fails, it returns the raw response body or null.
 */
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    public class TranslateService
    {
        public TranslateService()
        {
        }

        public async Task<string> GetTranslate(string objectId, bool isUpdate = true)
        {
            // isUpdate true selects the "update" path segment and false selects "news".
            string apiString = (isUpdate == true) ? "update" : "news";

            // A new HttpClient is created and disposed on each call, and the subscription header
            // is added to it.
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", ConstDefinition.ApiManagementServiceHeaderKey);
                string result = string.Empty;
                try
                {
                    // For example, isUpdate false, objectId "42" and device language "sv" request
                    // the ApiManagementService address followed by "/translate/news/42/sv", passed
                    // through BackendAddress.Resolve.
                    using (HttpResponseMessage httpResoult = await httpClient.GetAsync(BackendAddress.Resolve(ConstDefinition.ApiManagementService + $"/translate/{apiString}/{objectId}/" + Settings.DeviceLanguage)))
                    {
                        result = await httpResoult.Content.ReadAsStringAsync();
                        // The status code is not checked. A body that doesn't parse, or that
                        // parses to null, throws here and goes to the fallback.
                        return JsonConvert.DeserializeObject<TrasnlateModel>(result).Text;
                    }
                }
                catch (Exception)
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        // When a body was read, all double quotes are stripped, so a quoted JSON
                        // string such as "Hej" comes back as Hej. If the request failed before any
                        // body was read, null is returned.
                        return result.Replace("\"", "");
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Newtonsoft fills Text from a JSON member of that name, matching without regard to case.
        /// </summary>
        public class TrasnlateModel
        {
            public string Text { get; set; }
        }

    }
}
