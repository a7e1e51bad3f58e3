/*
 * WebView extended with a settable stop hook, a page title pushed out to bindings, a BarerToken
 * string supplied by bindings, and a back-navigation flag that can override WebView.CanGoBack.
 * Stop calls the hook, if one is set, then loads a near-empty HTML page in place of the current
 * source.
 */
using System;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class ExtendedWebView : WebView
    {
        /// <summary>
        /// Assigned from outside; this class only invokes it, inside Stop.
        /// </summary>
        private Action _stopBrowser;
        private bool? customCanGoBack = null;

        /// <summary>
        /// OneWayToSource: values set on the control flow to the bound source, not the reverse.
        /// </summary>
        public static readonly BindableProperty PageTitleProperty = BindableProperty.Create<ExtendedWebView, string>(v => v.PageTitle, null, BindingMode.OneWayToSource);
        public static readonly BindableProperty BarerTokenProperty = BindableProperty.Create(nameof(BarerToken), typeof(string), typeof(ExtendedWebView), null, BindingMode.OneWay, propertyChanging: null);

        public void Stop()
        {
            this.StopBrowser?.Invoke();
            this.Source = new HtmlWebViewSource()
            {
                Html = "<html>&nbsp;</html>"
            };
        }

        public Action StopBrowser
        {
            get => this._stopBrowser;

            set
            {
                if (Equals(this._stopBrowser, value))
                {
                    return;
                }

                this._stopBrowser = value;
                this.OnPropertyChanged(nameof(StopBrowser));
            }
        }

        public string PageTitle
        {
            get => (string)GetValue(PageTitleProperty);

            set
            {
                if (this.PageTitle == value)
                {
                    return;
                }

                SetValue(PageTitleProperty, value);
                this.OnPropertyChanged(nameof(PageTitle));
            }
        }

        public string BarerToken
        {
            get => (string)GetValue(BarerTokenProperty);

            set
            {
                if (this.BarerToken == value)
                {
                    return;
                }

                SetValue(BarerTokenProperty, value);
                this.OnPropertyChanged(nameof(BarerToken));
            }
        }

        public bool CustomCanGoBack
        {
            // Until a value is assigned, reads fall through to WebView.CanGoBack. After that the
            // stored value always wins, because the bool setter cannot clear it back to null.
            // Assigning the value base.CanGoBack already reports leaves the field unset.
            get => customCanGoBack ?? base.CanGoBack;

            set
            {
                if (this.CustomCanGoBack == value)
                {
                    return;
                }

                customCanGoBack = value;
                this.OnPropertyChanged(nameof(CustomCanGoBack));
            }
        }
    }
}
