using System;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.ViewModels;

namespace DALNONO.Mobile.Helpers
{
    /// <summary>
    /// Builds the addresses the app opens: web pages with the API key, phone and mail links.
    /// </summary>
    public static class UriHelper
    {
        /// <summary>
        /// Appends the API key to a web address and, when asked, the user's e-mail and name. Other
        /// addresses (mailto:, tel:) and null are returned unchanged.
        /// </summary>
        public static string UrlWithApiKey(this string url, bool addUserData = false)
        {
            if (string.IsNullOrEmpty(url) || !url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }

            var query = "apikey=" + Uri.EscapeDataString(ConstDefinition.ServicePortalAPIKey);
            if (addUserData)
            {
                query += "&email=" + Uri.EscapeDataString(Settings.Email ?? string.Empty) +
                         "&name=" + Uri.EscapeDataString(Settings.FullName ?? string.Empty);
            }

            var fragment = url.IndexOf('#');
            var hash = fragment < 0 ? string.Empty : url.Substring(fragment);
            var baseUrl = fragment < 0 ? url : url.Substring(0, fragment);
            return baseUrl + (baseUrl.Contains("?") ? "&" : "?") + query + hash;
        }

        /// <summary>
        /// Opens the address in the in-app web view on the owner's navigation stack. With
        /// keepTitle the given title stays instead of the loaded page's title.
        /// </summary>
        public static async Task OpenUrl(IHasNavigation owner, string url, string title = null, bool keepTitle = false)
        {
            var page = await owner.Navigation.OpenUrl(url, title);
            if (page != null && keepTitle && !string.IsNullOrEmpty(title))
            {
                page.SetTitleFromResponse = false;
            }
        }

        public static string MakeCallableUri(string phoneNumber)
        {
            return "tel:" + phoneNumber?.Replace(" ", string.Empty).Replace("-", string.Empty);
        }

        public static string MakeMailUri(string email)
        {
            return "mailto:" + email?.Trim();
        }
    }
}
