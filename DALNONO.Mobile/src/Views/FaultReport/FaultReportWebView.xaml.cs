/*
 * Shows a fault-report web page, giving the view model this page's navigation and passing failed
 * page loads to its OnErrorLoading handler. Links starting with mailto: or tel: are handed to the
 * system launcher on the main thread rather than loaded in the web view.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.FaultReport;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.FaultReport
{
    public partial class FaultReportWebView : ContentPage
    {
        public FaultReportWebView(FaultReportWebViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            webView.Navigating += WebView_Navigating;
            webView.Navigated += WebView_Navigated;

            BindingContext = vm;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Lowercased only for the scheme test; the launcher still gets the original URL.
            var url = e.Url.ToLower();
            if (url.StartsWith("mailto:") || url.StartsWith("tel:"))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Launcher.TryOpenAsync(new System.Uri(e.Url));
                });
                // Cancelling keeps the web view from trying to load the link itself.
                e.Cancel = true;
            }
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Only failed loads reach the view model; if OnErrorLoading is unset, nothing happens.
            if (e.Result == WebNavigationResult.Failure)
            {
                (BindingContext as FaultReportWebViewModel).OnErrorLoading?.Invoke(e);
            }
        }

        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
    }
}
