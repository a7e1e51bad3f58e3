/*
 * Fetches a per-country list of guides with a third-party identity token and opens a tapped guide
 * in an in-app web view page. FirstAppear creates the progress dialog and starts LoadDataAsync on
 * a background task. LoadDataAsync exchanges the stored access token for the third-party token,
 * keeps it in tpiBarerToken and fills KnowledgeList. RefreshCommand repeats the load without the
 * dialog. ItemTapCommand reuses the kept token and, on Android, first copies backend cookies into
 * the cookie service. FirstAppear must run before either command, because both use the dialog it
 * creates.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.Controls;
using System.Net;
using System.Linq;
using System.Net.Http.Headers;

namespace DALNONO.Mobile.ViewModels.Knowledge
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class PacKnowledgeViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once in FirstAppear and shared by loading and item taps, so Show and Hide from
        /// both paths act on this one dialog.
        /// </summary>
        IProgressDialog progressDialog;
        ICookieService cookieService;
        private readonly ThirdPartyIdentityService thirdPartyIdentityService;
        /// <summary>
        /// Replaced on every tap. The Navigating and Navigated handlers and the delayed hide all
        /// read this field, so they act on the label of the most recently opened page.
        /// </summary>
        private Label label;
        
        public PacKnowledgeViewModel(ThirdPartyIdentityService thirdPartyIdentityService): base()
        {
            this.thirdPartyIdentityService = thirdPartyIdentityService;
        }

        public override void FirstAppear()
        {
            base.FirstAppear();
            progressDialog = UserDialogs.Instance.Loading(null, null, null, true);
            progressDialog.Show();
            // The load runs on a thread-pool task, so FirstAppear returns without waiting for the
            // network calls.
            Task.Run(async () => {
                await LoadDataAsync();
            });
        }

        private List<ResultModel> _KnowledgeList;
        public List<ResultModel> KnowledgeList
        {
            get => _KnowledgeList;
            set
            {
                // List uses reference equality, so assigning a newly deserialized list always
                // raises PropertyChanged, even when the contents match.
                if (Equals(KnowledgeList, value)) return;
                _KnowledgeList = value;
                OnPropertyChanged();
            }
        }

        private bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        private string _tpiBarerToken;
        private const string USER_SERVICE_URL = "https://api.example/training/v2/guides/";

        /// <summary>
        /// Holds the token from the last successful load, and item taps pass it to the web view and
        /// the cookie request. Until the first load completes it is still null.
        /// </summary>
        private string tpiBarerToken {
            get => _tpiBarerToken;
            set
            {
                if (string.Equals(_tpiBarerToken, value, StringComparison.Ordinal)) return;
                _tpiBarerToken = value;
                OnPropertyChanged();
            }
        }

        public ICommand ItemTapCommand
        {
            get
            {
                return new Command(async arg => {
                    progressDialog.Show();
                    if (Device.RuntimePlatform == "Android") {
                        try {
                            // The Android web view gets the backend's cookies: they are fetched
                            // with the bearer token and handed to the cookie service before the
                            // page opens. Any failure hides the dialog, shows an alert and ends
                            // the tap.
                            var cookieData = await GetCookieValue(BackendAddress.Resolve("https://smartassistant.example/Home"));
                            cookieService = Resolver.Resolve<ICookieService>();
                            cookieService.AddCookie("", cookieData);
                        }
                        catch (Exception e)
                        {
                            progressDialog.Hide();
                            ExceptionHelper.HandleSilent(e, "Knowledge item cookie error");
                            await UserDialogs.Instance.AlertAsync("Something went wrong, please try again", "Oops!");
                            return;
                        }
                    }
                                        
                    // An argument that is not a ResultModel skips page creation but still reaches
                    // the dialog hide below.
                    var item = arg as ResultModel;
                    if (item != null) {
                        label = new Label { Text = "Loading...", TextColor = Color.Black, FontSize = 16, Margin = (16), HorizontalTextAlignment =TextAlignment.Center };
                        // The two parameters are appended after '?', which assumes FullUrl has no
                        // query of its own. For example, a FullUrl ending in /guide/7 loads
                        // /guide/7?haschanged=1&OnlyContent=1.
                        ExtendedWebView webview = new ExtendedWebView { 
                            Source = $"{item?.FullUrl}?haschanged=1&OnlyContent=1",
                            BarerToken = tpiBarerToken,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };
                        // Navigating shows the label and Navigated hides it, so the label
                        // reappears for each navigation inside the page.
                        webview.Navigating += Webview_Navigating;
                        webview.Navigated += Webview_Navigated;
                        ContentPage contentPage = new ContentPage { Title = item.Name,
                            Content = new StackLayout { 
                                Children = { 
                                    label,
                                    webview
                                }
                            },
                        };
                        await Navigation.PushAsync(contentPage);

                        // After the push, this waits five seconds and then hides the label on the
                        // main thread, whatever the navigation events did. The tracking event and
                        // the dialog hide also wait for this delay.
                        await Task.Delay(5000).ContinueWith(task => {
                            Device.BeginInvokeOnMainThread(() => {
                                label.IsVisible = false;
                            });
                        });
                        TrackingHelper.TrackActionEvent("Viewed knowledge item");
                    }
                    progressDialog.Hide();
                });
            }
        }

        private void Webview_Navigated(object sender, WebNavigatedEventArgs e)
        {
            label.IsVisible = false;
        }

        private void Webview_Navigating(object sender, WebNavigatingEventArgs e)
        {
            label.IsVisible = true;
        }

        public ICommand RefreshCommand {
            get {
                return new Command(() =>
                {
                    Task.Run(async () => {
                        await LoadDataAsync(true);
                    });
                });
            }
        }

        private async Task LoadDataAsync(bool pullToRefresh = false)
        {
            // A pull-to-refresh uses the list's own refresh indicator, so the dialog is shown only
            // for other loads.
            if(!pullToRefresh) {
                progressDialog.Show();
            }
            try {
                tpiBarerToken = await thirdPartyIdentityService.GetThirdPartyIdentity(Settings.MWAccessToken);

                PacKnowledgeModel dataSource = await GetKnowledgeDataList(tpiBarerToken);
                // A failed fetch makes GetKnowledgeDataList return null, so reading Results throws
                // and control moves to the catch. A response without results keeps the previous
                // list.
                if (dataSource.Results != null)
                    KnowledgeList = dataSource.Results;
                
            } 
            catch (Exception e) 
            {
                progressDialog.Hide();
                ExceptionHelper.HandleSilent(e, "Load Data Knowledge list error");
                await UserDialogs.Instance.AlertAsync("Something went wrong, please try again", "Oops!");
                // The pop is marshalled to the main thread because this method normally runs on a
                // thread-pool task, so a load failure leaves the page.
                Device.BeginInvokeOnMainThread(async () => {
                    await Navigation.PopAsync();
                });
                IsRefreshing = false;
            }
            // Reached after both success and the catch, so the refresh indicator and the dialog
            // are reset in either case.
            IsRefreshing = false;
            progressDialog.Hide();
        }

        public async Task<PacKnowledgeModel> GetKnowledgeDataList(string tpiToken)
        {
            
            var javasonSerializer = JsonSerializer.CreateDefault();
        
            // A country "NO" becomes "no", and a null or empty country falls back to "se". The
            // code becomes the last path segment before the trailing slash.
            string countryCode = Resolver.Resolve<Actions>().GetUserCountry();
            countryCode = string.IsNullOrEmpty(countryCode) ? "se" : countryCode.ToLower();
                
            var url = BackendAddress.Resolve($"{USER_SERVICE_URL}/{countryCode}/");

            try {
                // Any network error, non-success status or JSON error is logged without a prompt,
                // and the method then returns null.
                using (var responseStream = await GetClient(tpiToken).GetStreamAsync(url))
                using (var textReader = new System.IO.StreamReader(responseStream))
                    return javasonSerializer.Deserialize(textReader, typeof(PacKnowledgeModel)) as PacKnowledgeModel;
            } 
            catch(Exception e)
            {
                ExceptionHelper.HandleSilent(e, "Get Knowledge Data List error");
            }
            return null;
        }

        #region HTTP Request 

        private HttpClient GetClient(string tpiToken) {

            // A new client is built per call, with the subscription-key header and the bearer
            // token as default headers on every request it sends.
            return new HttpClient()
            {
                DefaultRequestHeaders =
                {
                    { "Ocp-Apim-Subscription-Key", "YOUR_SUBSCRIPTION_KEY" },
                    { "Authorization", $"Bearer {tpiToken}" },
                }
            };
        }

        private async Task<IEnumerable<System.Net.Cookie>> GetCookieValue(string url)
        {

            var cookieContainer = new CookieContainer();

            var websiteUri = new Uri(url);

            // The handler records any cookies the response sets in cookieContainer. The response
            // body is not read, and only the cookies stored for websiteUri are returned.
            using (var handler = new HttpClientHandler() { CookieContainer = cookieContainer })
            using (var client = new HttpClient(handler)) {
                var authorizationValue = "Bearer " + tpiBarerToken;
                client.DefaultRequestHeaders.Add("Authorization", authorizationValue);
                var response = await client.GetAsync(websiteUri);

                return cookieContainer.GetCookies(websiteUri).Cast<System.Net.Cookie>();
            }
        }
        #endregion
    }
}
