/*
 * Pushes pages, and web pages opened by URL, onto a navigation stack while a shared static flag
 * blocks overlapping pushes.
 */
using System.Threading.Tasks;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Views;
using Xamarin.Forms;

namespace DALNONO.Mobile
{
    public static class NavigatorHelper
    {
        /// <summary>
        /// Shared by all INavigation instances; while it is true, OpenUrl and SafeNavigate do
        /// nothing and return null.
        /// </summary>
        public static bool IsNavigating { get; set; }


        public static async Task<PageWebView> OpenUrl(this INavigation navigation, string url, string title = null,
            string barerToken = null)
        {
            if (IsNavigating == false)
            {
                var webView = Resolver.Resolve<PageWebView>();
                if (webView.BindingContext is PageWebViewModel vm)
                {
                    // The URL passes through UrlWithApiKey and the page title may be taken from
                    // the loaded response; a given title or bearer token is set on the view model.
                    vm.Url = url.UrlWithApiKey();
                    webView.SetTitleFromResponse = true;
                    if (!string.IsNullOrEmpty(title))
                    {
                        vm.Title = title;
                    }

                    if (!string.IsNullOrEmpty(barerToken))
                    {
                        vm.BarerToken = barerToken;
                    }
                }

                return await navigation.SafeNavigate(webView);
            }

            return null;
        }

        public static async Task<T> SafeNavigate<T>(this INavigation navigation, T page)
            where T : Page
        {
            // The flag is set before the push, so a second call made during the push returns null
            // instead of pushing a second page.
            if (IsNavigating == false)
            {
                IsNavigating = true;
                try
                {
                    await navigation.PushAsync(page);
                }
                finally
                {
                    // The flag stays set for 100 ms after the push, also after a push that throws.
                    await Task.Delay(100).ContinueWith((arg) => { IsNavigating = false; });
                }
                return page;
            }

            return null;
        }
    }
}
