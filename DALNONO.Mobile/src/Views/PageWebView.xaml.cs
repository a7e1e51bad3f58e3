/*
 * Code-behind for a page that shows web content in a web view and decides, on each navigation,
 * whether the view loads the URL itself or hands it off. PDF, mailto and tel links go to the
 * system launcher. Once the first page has loaded, new-page navigations are cancelled and sent
 * either to UriHelper.OpenUrl or to the launcher. The shared flags hasLoadedFirst and
 * handlesNavigation tie the constructor's handler, AttachListeners, LoadHtml and IsTabbarItem
 * together, and HandleNavigation is subscribed only after the first Navigated event. Page titles
 * reported by the view can overwrite the view model's title.
 */
using System;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views
{
[Module("page")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageWebView : ContentPage {
        /// <summary>
        /// When true, a reported PageTitle may replace vm.Title even if one is already set;
        /// AttachListeners sets it after view-model loads, and LoadHtml clears it.
        /// </summary>
        bool setTitleFromResponse;
        public bool SetTitleFromResponse {
            get { return setTitleFromResponse; }
            set {
                if (setTitleFromResponse == value) {
                    return;
                }

                setTitleFromResponse = value;
                OnPropertyChanged("SetTitleFromResponse");
            }
        }

        Func<string,bool> isInternalUrl = (url) => {
            return url.Contains("http");
        };
        public Func<string,bool> IsInternalUrl {
            get { return isInternalUrl; }
            set {
                if (object.Equals(IsInternalUrl, value)) {
                    return;
                }

                isInternalUrl = value;
                OnPropertyChanged("IsInternalUrl");
            }
        }

        /// <summary>
        /// Default keeps every new-page navigation out of the view. After the first NewPage
        /// navigation, the constructor replaces it with a lambda that reads hasLoadedFirst at call
        /// time.
        /// </summary>
        Func<string,bool> loadInSameWindow = (url) => {
            return false;
        };
        public Func<string,bool> LoadInSameWindow {
            get { return loadInSameWindow; }
            set {
                if (object.Equals(LoadInSameWindow, value)) {
                    return;
                }

                loadInSameWindow = value;
                OnPropertyChanged("LoadInSameWindow");
            }
        }

        private bool _hasAppeared;

        /// <summary>
        /// ContinueWith runs on a pool thread, so UI changes are posted to the main thread. The
        /// global loading dialog is hidden 3 s after the first appearance only, while the label is
        /// hidden 5 s after every appearance.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            if (!_hasAppeared) {
                _hasAppeared = true;
                System.Threading.Tasks.Task.Delay(3000).ContinueWith(arg => {
                        Device.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.HideLoading());
                    });
            }

            System.Threading.Tasks.Task.Delay(5000).ContinueWith(argr => {
                    Device.BeginInvokeOnMainThread(() => labelLoading.IsVisible = false);
                });
        }

        /// <summary>
        /// Cancels navigations whose URL contains "about:", "addthis" or "web.facebook";
        /// HandleNavigation checks this before any routing.
        /// </summary>
        Func<WebNavigatingEventArgs,bool> skipUrl = (req) => {
            return req.Url.Contains("about:") || req.Url.Contains("addthis") || req.Url.Contains("web.facebook");
        };
        public Func<WebNavigatingEventArgs,bool> SkipUrl {
            get { return skipUrl; }
            set {
                if (object.Equals(SkipUrl, value)) {
                    return;
                }

                skipUrl = value;
                OnPropertyChanged("SkipUrl");
            }
        }

        bool isTabbarItem;
        public bool IsTabbarItem {
            get { return isTabbarItem; }
            set {
                if (isTabbarItem == value) {
                    return;
                }

                // Setting true also marks the first load as done, so later new-page navigations
                // are treated as already past the initial load.
                isTabbarItem = value;
                OnPropertyChanged("IsTabbarItem");
                // The flag is set after a 1 ms delay, off the calling thread, not synchronously.
                if (value)
                    System.Threading.Tasks.Task.Delay(1).ContinueWith(e => {
                        hasLoadedFirst = true;
                    });
            }
        }

        /// <summary>
        /// Document and contact links are handled before the view-model null check, so they open
        /// externally even without a PageWebViewModel. A PDF URL gets the API key added, while
        /// mailto and tel URLs are opened unchanged, e.g. "tel:123".
        /// </summary>
        public void HandleNavigation(object sender, WebNavigatingEventArgs e) {
            var vm = BindingContext as PageWebViewModel;
            if (e.Url.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) || e.Url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase)) {
                e.Cancel = true;
                var urlToOpen = new Uri(UriHelper.UrlWithApiKey(e.Url));
                if (e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) || e.Url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
                    urlToOpen = new Uri(e.Url);

                Device.BeginInvokeOnMainThread(() => { Launcher.TryOpenAsync(urlToOpen); });
                return;
            }

            if (vm == null) return;
            if (SkipUrl(e)) {
                e.Cancel = true;
                return;
            }

            // Back, forward, reload or same-window loads stay in the view and clear
            // IsLoadedFromViewModel; any other new page is cancelled and routed out.
            if (LoadInSameWindow(e.Url) || e.NavigationEvent != WebNavigationEvent.NewPage) { 
                vm.IsLoadedFromViewModel = false;
            } else {
                e.Cancel = true;
                if (IsInternalUrl(e.Url)) {
                    Device.BeginInvokeOnMainThread(async () => {
                            await UriHelper.OpenUrl(vm, e.Url);
                        });    
                } else {
                    Launcher.TryOpenAsync(new Uri(e.Url));
                }

            
            }

            // The loading dialog is hidden only for navigations the view will actually perform.
            if (!e.Cancel) {
                Device.BeginInvokeOnMainThread(() => {
                        HideLoading();
                    });
            }

            // Runs for cancelled navigations too, so LastLoadedUrl may name a URL that was opened
            // outside the view.
            if (!string.IsNullOrEmpty(e.Url)) {
                vm.LastLoadedUrl = e.Url;
            }
        }

        private void HideLoading() {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Shows the given HTML and keeps the page's own Title as the view-model title, since
        /// SetTitleFromResponse is cleared first.
        /// </summary>
        public void LoadHtml(string html) {
            SetTitleFromResponse = false;
            HideLoading();

            Device.BeginInvokeOnMainThread(async () => {
                    await webView.FadeTo(1, 200);
                });
            var vm = BindingContext as PageWebViewModel;
            if (vm != null) {
                vm.IsLoadedFromViewModel = false;
                vm.Title = Title;
            }

            hasLoadedFirst = true;
            webView.Source = new HtmlWebViewSource { Html = html };
            // Subscribed on every call. Like HandleNavigation, it cancels PDF, mailto and tel
            // navigations and opens them with Launcher.OpenAsync instead of TryOpenAsync.
            webView.Navigating += (sender, e) => {
                if (e.Url.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) || e.Url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase)) {
                    e.Cancel = true;
                    var urlToOpen = new Uri(UriHelper.UrlWithApiKey(e.Url));
                    if (e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) || e.Url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
                        urlToOpen = new Uri(e.Url);

                    Device.BeginInvokeOnMainThread(() => { Launcher.OpenAsync(urlToOpen); });
                    return;
                }
            };
        }

        
        /// <summary>
        /// BindingContext must be assigned before AttachListeners, because that method reads the
        /// view model from BindingContext once and its handlers use it without null checks.
        /// </summary>
        public PageWebView(PageWebViewModel vm) {
            InitializeComponent();
            vm.Navigation = Navigation;
            NavigationPage.SetBackButtonTitle(this, "");
            BindingContext = vm;
            hasLoadedFirst = false;

            webView.On<Android>().EnableZoomControls(true);
            webView.On<Android>().DisplayZoomControls(true);

            AttachListeners();
            var tap = new TapGestureRecognizer {
                NumberOfTapsRequired = 1
            };

            tap.Tapped += BackReq_Tapped;

            // On the first new-page load, LoadInSameWindow is swapped for a check of
            // hasLoadedFirst, and the flag is then set true. With the order shown, the new lambda
            // returns false afterwards unless something resets the flag.
            webView.Navigated += (sender, e) => {
                if (e.NavigationEvent == WebNavigationEvent.NewPage) {
                    LoadInSameWindow = (arg) => {
                        return hasLoadedFirst == false;
                    };
                    hasLoadedFirst = true;
                }
            };

            backBtn.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Shows the loading label while a navigation is in progress; webviewNavigated hides it
        /// again.
        /// </summary>
        private void webviewNavigating(object sender, WebNavigatingEventArgs e) {
            labelLoading.IsVisible = true;
        }

        private void webviewNavigated(object sender, WebNavigatedEventArgs e) {
            labelLoading.IsVisible = false;
        }

        private void BackReq_Tapped(object sender, EventArgs e) {
            webView.GoBack();
        }

        /// <summary>
        /// The Navigated handler records the URL and enables response titles for view-model loads.
        /// On its first run it subscribes HandleNavigation, so the initial page load is never
        /// intercepted; handlesNavigation prevents a second subscription.
        /// </summary>
        public void AttachListeners() {
            var vm = BindingContext as PageWebViewModel;
            webView.Navigated += (sender, e) => {
                if (!string.IsNullOrEmpty(e.Url)) {
                    vm.LastLoadedUrl = e.Url;
                }

                if (vm.IsLoadedFromViewModel) {
                    SetTitleFromResponse = true;
                }

                if (!handlesNavigation) {
                    hasLoadedFirst = handlesNavigation = true;
                    webView.Navigating += HandleNavigation;
                }

                Device.BeginInvokeOnMainThread(async () => {
                        HideLoading();
                        // Fades the view in only after a successful load, but the loading dialog
                        // is hidden either way.
                        if (e.Result == WebNavigationResult.Success) {
                            await webView.FadeTo(1, 200);
                        }
                    });
            };
            // The title is taken from the page only when response titles are enabled or vm.Title
            // is empty, and is skipped when it contains ".png".
            webView.PropertyChanged += (sender, e) => {
                if (e.PropertyName == "PageTitle") {
                    var extendedWebView = sender as DALNONO.Mobile.Controls.ExtendedWebView;
                    if (extendedWebView != null) {
                        Device.BeginInvokeOnMainThread(() => {
                                if (SetTitleFromResponse || string.IsNullOrEmpty(vm.Title)) {
                                    if (!extendedWebView.PageTitle.Contains(".png"))
                                        vm.Title = extendedWebView.PageTitle;
                                }
                            });
                    }
                }
            };
        }

        /// <summary>
        /// Read by the LoadInSameWindow lambda set in the constructor; set by LoadHtml,
        /// IsTabbarItem and both Navigated handlers.
        /// </summary>
        bool hasLoadedFirst;
        bool handlesNavigation;
    }
}
