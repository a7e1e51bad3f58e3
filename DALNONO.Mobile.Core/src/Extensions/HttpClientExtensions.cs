using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Extensions
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// GETs the url and reads the JSON body as T; a non-success status throws.
        /// </summary>
        public static async Task<T> GetObjectAsync<T>(this HttpClient client, string url)
        {
            var json = await client.GetStringAsync(url);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
