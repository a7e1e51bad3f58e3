/*
 * Registers CustomWebviewRenderer as the Android renderer for ExtendedWebView.
 * ErrorHandlingWebviewRenderer sets up the native WebView once the element is attached and
 * installs a CustomWebViewClient that points back to the renderer. Through that link the client
 * raises Navigating and Navigated on the Forms element, keeps the can-go-back flags current and
 * copies the page title. The client carries a navigation result across callbacks: OnReceivedError
 * marks a failure or timeout, ShouldOverrideUrlLoading resets it, and OnPageFinished reports it.
 * CustomWebviewRenderer runs the base setup first and then turns built-in zoom back on, which the
 * base had switched off.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(DALNONO.Mobile.Controls.ExtendedWebView), typeof(DALNONO.Mobile.Droid.CustomWebviewRenderer))]

namespace DALNONO.Mobile.Droid
{
    using System;
    using Android.Content;
    using Android.Webkit;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;
    using WebView = Xamarin.Forms.WebView;

    public class CustomWebviewRenderer : ErrorHandlingWebviewRenderer
    {
        public CustomWebviewRenderer(Context ctx)
            : base(ctx)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (this.Control != null)
            {
                // This is required to enable zoom
                this.Control.Settings.BuiltInZoomControls = true;
            }
        }
    }

    public class CustomWebViewClient : WebViewClient
    {
        private readonly ErrorHandlingWebviewRenderer _renderer;

        /// <summary>
        /// Starts as Success and stays as the last value written until the next
        /// ShouldOverrideUrlLoading, so an error reported before a page finishes shows up in that
        /// page's Navigated event.
        /// </summary>
        private WebNavigationResult _navigationResult = WebNavigationResult.Success;

        private string barerToken { get; set; }

        public CustomWebViewClient(ErrorHandlingWebviewRenderer renderer)
        {
            if (renderer == null)
            {
                throw new ArgumentNullException("renderer");
            }

            this._renderer = renderer;
        }

        public string MainUrl { get; set; }

        public WebView WebView { get; set; }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            // Nothing is reported once the renderer has lost its element, and that exact
            // asset-folder URL is never reported as a navigation.
            if (this._renderer.Element == null || url == "file:///android_asset/")
            {
                return;
            }

            if (this.WebView is DALNONO.Mobile.Controls.ExtendedWebView actualWebView)
            {
                // The title is stored in a bindable property so the shared Forms code can show it.
                actualWebView.SetValue(DALNONO.Mobile.Controls.ExtendedWebView.PageTitleProperty, view.Title);
            }

            UrlWebViewSource urlWebViewSource = new UrlWebViewSource() { Url = url };
            this._renderer.ElementController.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, urlWebViewSource, url, this._navigationResult));

            base.OnPageFinished(view, url);
        }

        [Obsolete]
        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            // With no element left, returning true keeps the WebView from loading the URL at all.
            if (this._renderer.Element == null) return true;

            if (this.WebView is DALNONO.Mobile.Controls.ExtendedWebView actualWebView)
            {
                actualWebView.SetValue(DALNONO.Mobile.Controls.ExtendedWebView.PageTitleProperty, view.Title);
            }

            var e = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            // The back and forward state is refreshed before Navigating is raised, so handlers see
            // current values.
            this._renderer.CustomUpdateCanGoBackForward();
            this._renderer.ElementController.SendNavigating(e);
            this._navigationResult = WebNavigationResult.Success;

            // Any handler that sets Cancel makes this return true, which stops the WebView from
            // loading the URL.
            return e.Cancel;
        }

        public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
        {
            this._navigationResult = WebNavigationResult.Failure;
            if (error.ErrorCode == ClientError.Timeout)
                this._navigationResult = WebNavigationResult.Timeout;

            base.OnReceivedError(view, request, error);

            // The fallback page replaces the view for any host-lookup or connection error, on any
            // resource, and for any error on a request whose URL matches MainUrl ignoring case.
            if (error.ErrorCode == ClientError.HostLookup ||
                error.ErrorCode == ClientError.Connect ||
                request.Url.ToString().Equals(this.MainUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                if (view != null)
                    view.LoadData("<html><meta name=\"viewport\" content=\"width=device-width, initial-scale=1, user-scalable=0\"><body><center style=\"margin:20px\"><h2 />Contents could not be loaded</h2></center></body></html>", "text/html", "UTF-8");
            }
        }
    }

    public class ErrorHandlingWebviewRenderer : WebViewRenderer
    {
        public ErrorHandlingWebviewRenderer(Context ctx)
            : base(ctx)
        {
        }

        /// <summary>
        /// Hides the base member and exposes the element as IWebViewController, so the client can
        /// call SendNavigating and SendNavigated.
        /// </summary>
        public new IWebViewController ElementController
        {
            get { return this.Element; }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (this.Control != null)
            {
                this.Control.Settings.BuiltInZoomControls = false;
                this.Control.Settings.DisplayZoomControls = false;
                this.Control.Settings.UseWideViewPort = true; // Applies to the website
                this.Control.Settings.LoadWithOverviewMode = true; // Applies to the website

                // Replaces the default client, and a new one is created each time an element is
                // attached with a native control present.
                this.Control.SetWebViewClient(new CustomWebViewClient(this) { WebView = this.Element });

                // The element arrives here, not in the constructor, so the hook is set now.
                if (this.Element is DALNONO.Mobile.Controls.ExtendedWebView actualWebView)
                {
                    actualWebView.StopBrowser = () => { this.Control.StopLoading(); };
                }
            }
        }

        internal void CustomUpdateCanGoBackForward()
        {
            if (this.Element is DALNONO.Mobile.Controls.ExtendedWebView actualWebView)
            {
                // CustomCanGoBack is read straight from the native history, then the base update
                // sets the standard flags.
                actualWebView.CustomCanGoBack = this.Control.CanGoBack();
            }

            this.UpdateCanGoBackForward();
        }
    }
}
