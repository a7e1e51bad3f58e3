// Stands in for the renderer bases of Xamarin.Forms.Platform.Android: a renderer gets its element through
// SetElement (OnElementChanged) and the element's property changes (OnElementPropertyChanged); native controls
// are the plain views of the Android stand-in.
using System;
using System.ComponentModel;
using Android.Content;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            self.IsDefault ? global::Android.Graphics.Color.Transparent :
            new global::Android.Graphics.Color((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TElement : VisualElement
    {
        public VisualElementRenderer(Context context)
            : base(context)
        {
        }

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        /// <summary>
        /// A VisualElement of another type fails this cast with InvalidCastException in this stub,
        /// whereas Xamarin.Forms checks the type first and throws ArgumentException.
        /// </summary>
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        /// <summary>
        /// A null element is accepted in this stub and only unhooks the old element, whereas
        /// Xamarin.Forms throws ArgumentNullException for null.
        /// </summary>
        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }

            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            if (e.NewElement != null)
            {
                UpdateBackgroundColor();
            }

            ElementChanged?.Invoke(this, e);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
            {
                UpdateBackgroundColor();
            }
        }

        protected virtual void UpdateBackgroundColor() => SetBackgroundColor(Element.BackgroundColor.ToAndroid());

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
            }

            base.Dispose(disposing);
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        public ViewRenderer(Context context)
            : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }

            Control = control;
            AddView(control);
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context)
            : base(context)
        {
        }
    }

    public class ScrollViewRenderer : VisualElementRenderer<ScrollView>
    {
        public ScrollViewRenderer(Context context)
            : base(context)
        {
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Only Text is copied to the EditText, and only one way: typing into the control does not
        /// write back to Editor.Text, unlike Xamarin.Forms, whose renderer listens to the control's
        /// text changes.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new global::Android.Widget.EditText(Context));
            }

            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName && Control != null)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// Loads the element's source into a WebView and relays the element's requests (back, reload).
    /// </summary>
    public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context)
            : base(context)
        {
        }

        IWebViewController Controller => Element;

        public void LoadUrl(string url) => Control.LoadUrl(url);

        public void LoadHtml(string html, string baseUrl) => Control.LoadDataWithBaseURL(baseUrl, html, "text/html", "UTF-8", null);

        /// <summary>
        /// Only GoBackRequested and ReloadRequested are relayed in this stub; the element's
        /// go-forward and JavaScript evaluation requests reach no handler, unlike Xamarin.Forms,
        /// which handles them too.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                ((IWebViewController)e.OldElement).GoBackRequested -= OnGoBackRequested;
                ((IWebViewController)e.OldElement).ReloadRequested -= OnReloadRequested;
            }

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    var webView = new AWebView(Context);
                    webView.SetWebViewClient(new FormsWebViewClient(this));
                    SetNativeControl(webView);
                }

                Controller.GoBackRequested += OnGoBackRequested;
                Controller.ReloadRequested += OnReloadRequested;
                Element.Source?.Load(this);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
            {
                Element.Source?.Load(this);
            }
        }

        protected void UpdateCanGoBackForward()
        {
            if (Element != null && Control != null)
            {
                Controller.CanGoBack = Control.CanGoBack();
                // CanGoForward is always false in this stub, whereas Xamarin.Forms copies the
                // WebView's own CanGoForward().
                Controller.CanGoForward = false;
            }
        }

        void OnGoBackRequested(object sender, EventArgs e)
        {
            Control.GoBack();
            UpdateCanGoBackForward();
        }

        void OnReloadRequested(object sender, EventArgs e) => Control.Reload();

        /// <summary>
        /// The default client: a start and each redirect raise Navigating (which may cancel), an end Navigated.
        /// </summary>
        sealed class FormsWebViewClient : global::Android.Webkit.WebViewClient
        {
            readonly WebViewRenderer renderer;

            public FormsWebViewClient(WebViewRenderer renderer)
            {
                this.renderer = renderer;
            }

            public override void OnPageStarted(AWebView view, string url, global::Android.Graphics.Bitmap favicon)
            {
                if (Navigating(url))
                {
                    view.StopLoading();
                }
            }

            public override bool ShouldOverrideUrlLoading(AWebView view, string url) => Navigating(url);

            public override void OnPageFinished(AWebView view, string url) => Navigated(url, WebNavigationResult.Success);

            public override void OnReceivedError(AWebView view, global::Android.Webkit.IWebResourceRequest request, global::Android.Webkit.WebResourceError error) =>
                Navigated(request.Url.ToString(), error.ErrorCode == global::Android.Webkit.ClientError.Timeout ? WebNavigationResult.Timeout : WebNavigationResult.Failure);

            bool Navigating(string url)
            {
                if (renderer.Element == null)
                {
                    return true;
                }

                var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                renderer.Controller.SendNavigating(args);
                return args.Cancel;
            }

            void Navigated(string url, WebNavigationResult result)
            {
                if (renderer.Element != null)
                {
                    renderer.UpdateCanGoBackForward();
                    renderer.Controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, result));
                }
            }
        }
    }
}
