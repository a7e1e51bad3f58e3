// Stands in for Android.Webkit of Mono.Android: a WebView that loads its address over HTTP without following
// redirects itself, so that each redirect reaches the client's ShouldOverrideUrlLoading; a loaded page sets
// Url and Title and reaches OnPageFinished, a failed load OnReceivedError. No script runs. CookieManager is the web views' cookie store.
// With DALNONO_SERVER set, the replacement server is the web: https://host/path is fetched as $DALNONO_SERVER/host/path.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.Webkit
{
    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
        Connect = -6,
        Timeout = -8,
        UnsupportedScheme = -10,
    }

    public interface IWebResourceRequest
    {
        Net.Uri Url { get; }

        bool IsForMainFrame { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        public WebResourceError(ClientError errorCode, string description)
        {
            ErrorCode = errorCode;
            Description = description;
        }

        public ClientError ErrorCode { get; }

        public string Description { get; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool BuiltInZoomControls { get; set; }

        public bool DisplayZoomControls { get; set; }

        public bool UseWideViewPort { get; set; }

        public bool LoadWithOverviewMode { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }
    }

    /// <summary>
    /// The web views' cookie store; a url without a scheme is a domain.
    /// </summary>
    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public void SetCookie(string url, string value) => WebView.Cookies.SetCookies(Address(url), value);

        public string GetCookie(string url) => WebView.Cookies.GetCookieHeader(Address(url)) is var c && c.Length > 0 ? c : null;

        /// <summary>
        /// Nothing is written: the cookies live only in memory for the process, while Android's
        /// Flush saves them to storage.
        /// </summary>
        public void Flush()
        {
        }

        static Uri Address(string url) => new Uri(url.Contains("://") ? url : "http://" + url.TrimStart('.'));
    }

    public class WebView : Views.ViewGroup
    {
        internal static readonly CookieContainer Cookies = new CookieContainer();
        readonly List<string> history = new List<string>();
        WebViewClient client = new WebViewClient();
        int load;

        public WebView(Context context)
            : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// The page loaded, as received.
        /// </summary>
        public string Html { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void StopLoading() => load++;

        public bool CanGoBack() => history.Count > 1;

        public void GoBack()
        {
            if (CanGoBack())
            {
                history.RemoveAt(history.Count - 1);
                var url = history[history.Count - 1];
                history.RemoveAt(history.Count - 1);
                LoadUrl(url);
            }
        }

        public void Reload() => LoadUrl(Url);

        public void LoadUrl(string url)
        {
            var current = ++load;
            Task.Run(() => Fetch(url, current));
        }

        /// <summary>
        /// A touch on a link of the page: the client may take it over, else the web view goes there.
        /// </summary>
        public void Click(string href)
        {
            var url = new Uri(new Uri(Url), href).ToString();
            if (!client.ShouldOverrideUrlLoading(this, url))
            {
                LoadUrl(url);
            }
        }

        public void LoadData(string data, string mimeType, string encoding) => LoadDataWithBaseURL(null, data, mimeType, encoding, null);

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            var current = ++load;
            Looper.MainLooper.Post(() => Show(current, baseUrl ?? "data:" + mimeType, data, false));
        }

        void Show(int current, string url, string html, bool keep)
        {
            if (current != load)
            {
                return;
            }

            Url = url;
            Html = html;
            var title = Regex.Match(html ?? "", "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : url;
            if (keep)
            {
                history.Add(url);
            }

            client.OnPageFinished(this, url);
        }

        async Task Fetch(string url, int current)
        {
            Looper.MainLooper.Post(() => client.OnPageStarted(this, url, null));
            var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = Cookies })
            {
                Timeout = TimeSpan.FromSeconds(30),
            };
            try
            {
                for (var hop = 0; hop < 20; hop++)
                {
                    var uri = new Uri(url);
                    if (uri.Scheme != "http" && uri.Scheme != "https")
                    {
                        Fail(current, url, ClientError.UnsupportedScheme, "net::ERR_UNKNOWN_URL_SCHEME");
                        return;
                    }

                    using (var response = await http.GetAsync(Web(uri)))
                    {
                        if ((int)response.StatusCode / 100 == 3 && response.Headers.Location != null)
                        {
                            var next = new Uri(uri, response.Headers.Location).ToString();
                            if (Looper.MainLooper.Run(() => current != load || client.ShouldOverrideUrlLoading(this, next)))
                            {
                                return;
                            }

                            url = next;
                            continue;
                        }

                        // Any status that is not a redirect, 404 and 500 included, is shown as a
                        // page; Android would also report it to OnReceivedHttpError, which this
                        // stub lacks.
                        var html = await response.Content.ReadAsStringAsync();
                        Looper.MainLooper.Post(() => Show(current, url, html, true));
                        return;
                    }
                }

                Fail(current, url, ClientError.Unknown, "net::ERR_TOO_MANY_REDIRECTS");
            }
            catch (HttpRequestException e)
            {
                var socket = (e.InnerException as SocketException)?.SocketErrorCode;
                // Only these lookup failures become HostLookup and every other request failure
                // becomes Connect, so errors Android reports with their own codes, such as a
                // failed SSL handshake, arrive here as Connect.
                var lookup = socket == SocketError.HostNotFound || socket == SocketError.NoData || socket == SocketError.TryAgain;
                Fail(current, url, lookup ? ClientError.HostLookup : ClientError.Connect, e.Message);
            }
            catch (TaskCanceledException e)
            {
                Fail(current, url, ClientError.Timeout, e.Message);
            }
            finally
            {
                http.Dispose();
            }
        }

        static Uri Web(Uri uri)
        {
            var server = Environment.GetEnvironmentVariable("DALNONO_SERVER");
            return string.IsNullOrEmpty(server) || uri.ToString().StartsWith(server) ? uri : new Uri(server.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery);
        }

        void Fail(int current, string url, ClientError code, string description) => Looper.MainLooper.Post(() =>
        {
            if (current == load)
            {
                client.OnReceivedError(this, new Request(url), new WebResourceError(code, description));
            }
        });

        sealed class Request : IWebResourceRequest
        {
            public Request(string url)
            {
                Url = Net.Uri.Parse(url);
            }

            public Net.Uri Url { get; }

            public bool IsForMainFrame => true;
        }
    }
}
