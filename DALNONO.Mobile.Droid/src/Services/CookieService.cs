using System.Collections.Generic;
using System.Net;
using Android.Webkit;
using DALNONO.Mobile.Interfaces;

namespace DALNONO.Mobile.Droid.Services
{
    /// <summary>
    /// Puts cookies into the web views' cookie store, so that pages opened in the app send them.
    /// </summary>
    public class CookieService : ICookieService
    {
        /// <param name="url">The address the cookies are for; empty sets each cookie for its own domain.</param>
        public void AddCookie(string url, IEnumerable<Cookie> cookies)
        {
            foreach (var cookie in cookies)
            {
                CookieManager.Instance.SetCookie(string.IsNullOrEmpty(url) ? cookie.Domain : url, cookie.Name + "=" + cookie.Value + "; Path=" + cookie.Path);
            }

            CookieManager.Instance.Flush();
        }

        /// <summary>
        /// Expires every cookie the store holds for url.
        /// </summary>
        public void DeleteCookie(string url)
        {
            foreach (var cookie in (CookieManager.Instance.GetCookie(url) ?? string.Empty).Split(';'))
            {
                CookieManager.Instance.SetCookie(url, cookie.Split('=')[0].Trim() + "=; Expires=Thu, 01 Jan 1970 00:00:00 GMT");
            }

            CookieManager.Instance.Flush();
        }
    }
}
