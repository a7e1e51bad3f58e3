/*
 * Hosts a web view that walks the user through one or more login pages, one per AuthorizeState
 * from the authenticator, and collects a LoginResult from each. Start subscribes this instance to
 * the completion topic, fetches the states and loads the first one. The static
 * AuthenticationCompleted publishes each result on that topic, and HandleCompletion records it and
 * either starts the next state or unsubscribes and hands the whole list to the stored callback.
 * OnLoginNavigating inspects every URL before it loads, cancelling redirect URLs after passing
 * them to the authenticator and fading the view in or out. The static IsSignoutSession switches
 * both completion and navigation handling to logout mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Helpers;
using IdentityModel.OidcClient;
using TinyPubSubLib;
using Xamarin.Essentials;
using Xamarin.Forms;
using Settings = DALNONO.Mobile.Core.Helpers.Settings;

namespace DALNONO.Mobile.Controls
{
    public class SilentAuthenticator : ContentView
    {
        /// <summary>
        /// Topic shared by the static publisher in AuthenticationCompleted and the instance
        /// subscription made in Start, so both must use this exact string.
        /// </summary>
        private const string AUTH_COMPLETED = "AuthenticationComplete";
        private ActivityIndicator LoadingView;
        private AbsoluteLayout rootView;
        private ExtendedWebView LoginView;
        private Label BackIcon;

        private bool _canNavigateBackWeb;
        /// <summary>
        /// Set only when one of two fixed pages is opened; BackNavigationControl reads it to choose
        /// between going back in the web view and cancelling the flow.
        /// </summary>
        private bool canNavigateBackWeb
        {
            get { return _canNavigateBackWeb; }
            set
            {
                if (_canNavigateBackWeb == value)
                {
                    return;
                }
                _canNavigateBackWeb = value;
                OnPropertyChanged(nameof(canNavigateBackWeb));
            }
        }

        /// <summary>
        /// States still waiting to run; StartAuth removes each one as it begins, so an empty list
        /// in HandleCompletion means every login has finished.
        /// </summary>
        List<AuthorizeState> AuthorizeStates;

        /// <summary>
        /// Results in the order their logins completed, handed as one list to OnCompleted.
        /// </summary>
        List<LoginResult> LoginResults;

        private Action<List<LoginResult>> OnCompleted;

        /// <summary>
        /// Input is made transparent first so taps pass through during the 250 ms fade; the view
        /// stays in the layout.
        /// </summary>
        public void Hide()
        {
            LoginView.InputTransparent = true;
            BackIcon.FadeTo(0, 250);
            LoginView.FadeTo(0, 250);
        }

        public void Show()
        {
            LoginView.InputTransparent = false;
            BackIcon.FadeTo(1, 250);
            LoginView.FadeTo(1, 250);
        }

        Action _OnCancel;
        public Action OnCancel
        {
            get { return _OnCancel; }
            set
            {
                if (object.Equals(_OnCancel, value))
                {
                    return;
                }
                _OnCancel = value;
                OnPropertyChanged(nameof(OnCancel));
            }
        }

        readonly DALNONO.Mobile.Interfaces.IAuthenticate authenticator;

        /// <summary>
        /// Static so the static AuthenticationCompleted can read it; set by both Logout overloads
        /// and cleared by StartAuth.
        /// </summary>
        public static bool IsSignoutSession { get; private set; }

        /// <summary>
        /// Unlike the public overload, this sets the source on the calling thread and keeps the
        /// collected LoginResults.
        /// </summary>
        internal void Logout()
        {
            IsSignoutSession = true;
            LoginView.Source = authenticator.GetLogoutUrl();
        }

        public void BackNavigationControl()
        {
            // Without a flagged page to return to, the back icon cancels the whole flow through
            // OnCancel.
            if (!canNavigateBackWeb)
            {
                OnCancel?.Invoke();
                return;
            }
            LoginView.GoBack();
            // Cleared after one step, so a second tap cancels instead of going back further.
            canNavigateBackWeb = false;
        }

        /// <summary>
        /// The spinner and the web view both fill the layout; the web view sits on top at opacity
        /// 0, so the spinner is what shows until Show fades the web view in.
        /// </summary>
        public SilentAuthenticator()
        {
            LoadingView = new ActivityIndicator()
            {
                IsRunning = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            rootView = new AbsoluteLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            LoginView = new ExtendedWebView
            {
                Opacity = 0,
                InputTransparent = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            BackIcon = new Label
            {
                Text = "\uE5C4",
                Style = (Style)Application.Current.Resources["MaterialIconFont"],
                TextColor = Color.Black,
                FontSize = 35,
                Opacity = 0
            };

            LoginResults = new List<LoginResult>();

            LoginView.Opacity = 0;
            BackgroundColor = Color.White;

            // Resolved once here; every later method depends on this instance.
            authenticator = Resolver.Resolve<DALNONO.Mobile.Interfaces.IAuthenticate>();

            var backClick = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            backClick.Tapped += OnBackTapped;

            BackIcon.GestureRecognizers.Add(backClick);
            Content = rootView;
            rootView.Children.Add(LoadingView, Rectangle.FromLTRB(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            rootView.Children.Add(LoginView, Rectangle.FromLTRB(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            // With no proportional flags, FromLTRB(20, 40, 60, 80) places the back icon in a 40 by
            // 40 box at x 20, y 40.
            rootView.Children.Add(BackIcon, Rectangle.FromLTRB(20, 40, 60, 80), AbsoluteLayoutFlags.None);

            // Navigating fires before each page loads, which is what lets OnLoginNavigating cancel
            // redirect and callback URLs.
            LoginView.Navigating += OnLoginNavigating;
        }

        public async Task Start(Action<List<LoginResult>> onCompleted,bool silentAuth = false)
        {
            OnCompleted = onCompleted;
            // Dropping any earlier subscription of this instance first keeps repeated Start calls
            // from handling each result twice.
            TinyPubSub.Unsubscribe(this);
            TinyPubSub.Subscribe<LoginResult>(this, AUTH_COMPLETED, HandleCompletion);
            try
            {
                AuthorizeStates = await authenticator.GetLoginUrls();
                var authorize = AuthorizeStates.FirstOrDefault();
                LoginResults.Clear();
                StartAuth(authorize, silentAuth);
            }
            catch (Exception ex)
            {
                // On failure the error is reported on the main thread and SETTINGS_UPDATED is
                // published; onCompleted is not called.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ExceptionHelper.HandleSilent(ex, "Start task exception login");
                    TinyPubSub.Publish(Topics.SETTINGS_UPDATED);
                });
            }
        }

        /// <summary>
        /// Called with a finished login's result; during a signout session the result is dropped
        /// and "show-onboarding" is published instead.
        /// </summary>
        public static void AuthenticationCompleted(LoginResult result)
        {
            if (!IsSignoutSession)
            {
                TinyPubSub.Publish(AUTH_COMPLETED, result);
            }
            else
            {
                TinyPubSub.Publish("show-onboarding");
            }
        }

        /// <summary>
        /// Removing the state from the pending list and marking it current before loading lets
        /// OnLoginNavigating match its RedirectUri and lets HandleCompletion see what remains.
        /// </summary>
        void StartAuth(AuthorizeState start, bool silentAuth = false)
        {
            IsSignoutSession = false;
            AuthorizeStates.Remove(start);
            authenticator.SetCurrent(start);
            Device.BeginInvokeOnMainThread(() =>
            {
                // The extra connection parameter is added only for silent auth and when
                // Settings.IsObterexUser() is true. Later sessions are never silent because
                // HandleCompletion passes false.
                LoginView.Source = silentAuth && Settings.IsObterexUser() ? start.StartUrl + "&connection=tenant365-waad" : start.StartUrl;
            });
        }

        /// <summary>
        /// With states A and B, Start loads A leaving [B]; A's result arrives, B is loaded leaving
        /// []; B's result arrives and OnCompleted receives [resultA, resultB].
        /// </summary>
        void HandleCompletion(LoginResult result)
        {
            var authorize = authenticator.GetCurrentSession();
            LoginResults.Add(result);
            if (AuthorizeStates.Any())
            {
                var next = AuthorizeStates.FirstOrDefault();
                StartAuth(next, false);
            }
            else
            {
                // Unsubscribing before the callback stops later publishes on the topic from
                // reaching this instance.
                TinyPubSub.Unsubscribe(this);
                OnCompleted?.Invoke(LoginResults);
            }
        }

        /// <summary>
        /// A new list replaces the old one, so a list already passed to OnCompleted keeps its
        /// contents.
        /// </summary>
        public void Logout(Action<bool> onLoggedOut)
        {
            IsSignoutSession = true;
            LoginResults = new List<LoginResult>();

            Device.BeginInvokeOnMainThread(() =>
            {
                LoginView.Source = authenticator.GetLogoutUrl();
            });
        }

        void OnBackTapped(object sender, EventArgs e)
        {
            BackNavigationControl();
        }

        void OnLoginNavigating(object sender, WebNavigatingEventArgs e)
        {
            // In signout mode every navigation shows the view; reaching the callback scheme hides
            // it, cancels the load and publishes "show-onboarding".
            if (IsSignoutSession)
            {
                Show();
                if (e.Url.StartsWith(authenticator.GetCallbackScheme(), StringComparison.InvariantCultureIgnoreCase))
                {
                    Hide();
                    e.Cancel = true;
                    TinyPubSub.Publish("show-onboarding");
                }
            }
            else
            {
                var authorize = authenticator.GetCurrentSession();
                if (e.Url.StartsWith(authorize.RedirectUri, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The redirect URL goes to ValidateUrl and its load is cancelled, so the web
                    // view never opens it.
                    authenticator.ValidateUrl(e.Url);
                    e.Cancel = true;
                }
                // These checks are not exclusive: a "/login/callback" URL also contains "login",
                // so it is shown and enabled, then hidden and disabled by the next check.
                if (e.Url.Contains("login"))
                {
                    Show();
                    LoginView.IsEnabled = true;
                }
                if (e.Url.Contains("/login/callback"))
                {
                    Hide();
                    LoginView.IsEnabled = false;
                }
                // This one page is hidden but left enabled.
                if (e.Url == "https://login.microsoftonline.com/kmsi")
                {
                    Hide();
                }
                // Opening either page arms back navigation, so the back icon returns to the
                // previous page instead of cancelling.
                if (e.Url == "https://id.portal.example/terms-of-use/" ||
                    e.Url == "https://id.portal.example/privacy-policy/")
                {
                    canNavigateBackWeb = true;
                }
            }
        }
    }
}
