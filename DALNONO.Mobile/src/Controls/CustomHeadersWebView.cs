/*
 * WebView subclass that adds no members, so here it behaves exactly like WebView.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class CustomHeadersWebView : WebView
    {
        public CustomHeadersWebView()
        {
        }
    }
}
