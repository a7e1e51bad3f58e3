/*
 * Decides which root page the app shows and swaps it through the changeMainPage callback given at
 * construction. The constructor builds the main and code-entry navigation pages, subscribes to
 * pub-sub topics and picks the first screen. ShowMainApplication then checks onboarding, GDPR,
 * token refresh, email verification and portal choice, in that order. Every screen change goes
 * through PopAndChangeRoot, which compares the new page against currentPage, and ChangeMain, which
 * records currentPage and clears view model appearance flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Onboarding;
using DALNONO.Mobile.Views;
using DALNONO.Mobile.Views.Onboarding;
using DALNONO.Mobile.Views.Settings;
using IdentityModel.OidcClient;
using Microsoft.IdentityModel.Tokens;
using TinyPubSubLib;
using Xamarin.Essentials;
using Xamarin.Forms;
using SecurityTokenHandler = System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler;

namespace DALNONO.Mobile;

public class NavigationHelper
{
    private Action<Page> changeMainPage;
    private readonly IActions actions;
    private CustomNavigationPage mainView;
    private readonly CustomNavigationPage loginView;

    /// <summary>
    /// The last page handed to changeMainPage; PopAndChangeRoot compares against it, and
    /// ShowWelcome pushes its modal on it.
    /// </summary>
    private Page currentPage;

    public async void ShowMainApplication()
    {
        // Users with the Obterex claim who have not finished the second-launch onboarding see
        // onboarding first, and users without the claim see GDPR until it is completed; in both
        // cases token refresh does not run.
        if (!Settings.FirsLunchSecondTime && Settings.IsObterexUserClaim)
        {
            ShowOnbarding();
            return;
        }

        if (!Settings.GDPRCompleted && !Settings.IsObterexUserClaim)
        {
            ShowGDPR();
            return;
        }

        await HandleTokenRefresh(isRefreshed =>
        {
            // Runs after the tokens are current, whether they were refreshed or not; an
            // email-authenticated user who is not verified is held on the verification page.
            if (!Settings.IsEmailVerified && Settings.IsEmailAuthenticated)
            {
                var verificationView = Resolver.Resolve<EmailVerificationView>();
                PopAndChangeRoot(verificationView);
            }
            else
            {
                if (!string.IsNullOrEmpty(Settings.CurrentPortalName))
                {
                    // With a stored portal name, the main view becomes root and loading of that
                    // portal starts; otherwise the user picks a portal.
                    PopAndChangeRoot(mainView);
                    Settings.OnboardingComplete = true;
                    actions.StartLoading(Settings.CurrentPortalName, () => { });
                }
                else
                {
                    ShowSelectPortal();
                }
            }
        });
    }

    private async Task HandleTokenRefresh(Action<bool> done)
    {
        // Only email-authenticated users refresh tokens, and only after an app update or when
        // Settings reports the token as due; everyone else gets done(false) at once.
        if (Settings.IsEmailAuthenticated)
        {
            // We detect if the application has been updated since last used, i.e. first launch for this version
            var isNewVersion = VersionTracking.IsFirstLaunchForCurrentVersion && !VersionTracking.IsFirstLaunchEver;
            if (isNewVersion || Settings.ShouldRefreshToken())
            {
                var tRefresh = TimerHandler.StartTimer("Refresh tokens");
                var loginpage = Resolver.Resolve<LoginView>();
                // The login page is made root before Start runs, and its callback receives the
                // authentication results.
                PopAndChangeRoot(loginpage);
                await loginpage.Start(results =>
                {
                    tRefresh.Stop();
                    if (results.Count > 0)
                    {
                        // Results are read by position: service portal first, then smart flow,
                        // then the middleware backend.
                        var servicePortalAuth = results[0];
                        var smartFlowAuth = results[1];
                        var mwBackendAuth = results[2];
                        // Settings are written and done is called on the main thread, so the next
                        // screen change also happens there.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var handler = new SecurityTokenHandler();
                            Settings.SmartFlowToken =
                                smartFlowAuth.AccessToken;
                            Settings.AccessToken =
                                servicePortalAuth.AccessToken;
                            Settings.MWAccessToken = mwBackendAuth.AccessToken;
                            Settings.TokenValidTo = servicePortalAuth.AccessTokenExpiration.UtcDateTime;
                            var idToken = servicePortalAuth.IdentityToken;
                            // User data is updated from the service portal ID token, read as a
                            // JWT, when one is present.
                            if (servicePortalAuth != null && !string.IsNullOrEmpty(idToken))
                            {
                                Settings.UpdateUserDataFromToken(handler.ReadToken(idToken) as
                                    System.IdentityModel.Tokens.Jwt.JwtSecurityToken);
                            }

                            done.Invoke(true);
                        });
                    }
                    else
                    {
                        // With no results the user goes back to login and done is not called, so
                        // the continuation in ShowMainApplication does not run.
                        ShowLogin();
                    }
                });
                return;
            }
        }

        done.Invoke(false);
    }

    public void ShowLogin()
    {
        PopAndChangeRoot(loginView);
    }

    public void ShowNoAccess()
    {
        var onBoardView = Resolver.Resolve<EnterCodeView>();
        // The view's binding context is cast to EnterCodeViewModel and switched to its no-access
        // state with the stored email.
        var onboardVM = onBoardView.BindingContext as EnterCodeViewModel;
        onboardVM.NoAccessIsVisible = true;
        onboardVM.ShowLoginWebView = false;
        onboardVM.UserEmail = Settings.Email;
        PopAndChangeRoot(onBoardView);
    }

    public void ShowSelectPortal()
    {
        // Users verified by email or signed in with a code choose a portal; all others are sent to
        // email verification first.
        if (Settings.IsEmailVerified || Settings.UserLoginWithCode)
        {
            PopAndChangeRoot(Resolver.Resolve<SelectPortalView>());
        }
        else
        {
            PopAndChangeRoot(Resolver.Resolve<EmailVerificationView>());
        }
    }

    public void ShowGDPR()
    {
        PopAndChangeRoot(this.GetNavigationPage<GDPRView>());
    }

    public void ShowOnbarding()
    {
        PopAndChangeRoot(this.GetNavigationPage<StartOnboardingUserView>());
    }

    public void Logout()
    {
        // LoggedIn is set to False for the feedback service before either branch, so it is
        // recorded even when no sign-out is needed.
        Resolver.Resolve<IFeedbackService>().SetUserAttribute(new Dictionary<string, string>(){{"LoggedIn", "False"}});
        if (Settings.IsEmailAuthenticated)
        {
            var actions = Resolver.Resolve<Actions>();
            actions.SignOut();
            // The flag is cleared after LogoutView is shown, so a later Logout takes the login
            // branch.
            PopAndChangeRoot(Resolver.Resolve<LogoutView>());
            Settings.IsEmailAuthenticated = false;
        }
        else
        {
            ShowLogin();
        }
    }

    public void ChangeMain(Page page, Action whenLoaded = null)
    {
        // currentPage is set before the callback so that later PopAndChangeRoot calls compare
        // against the new page; whenLoaded is started without being waited for.
        currentPage = page;
        ResetAppeared(page);
        changeMainPage.Invoke(page);
        if (whenLoaded != null)
        {
            whenLoaded.BeginInvoke(x => { }, null);
        }
    }

    private void ResetAppeared(Page page)
    {
        // When user is sent to different pages, we need to recognize
        // when view is appearing again.
        if (page.BindingContext is ViewModelBase vm)
        {
            vm.HasAppeared = false;
        }

        // For a navigation page, the flag on its root page's view model is cleared as well,
        // through recursion.
        if (page is NavigationPage navPage)
        {
            ResetAppeared(navPage.RootPage);
        }
    }


    public void PopAndChangeRoot(Page newRoot, Action whenLoaded = null)
    {
        if (newRoot != null)
        {
            var newNavPage = newRoot as NavigationPage;
            var currentNavPage = currentPage as NavigationPage;

            // if it is already at the right place, let it go on.
            if ((currentNavPage != null && newNavPage != null && newNavPage.RootPage == currentNavPage.RootPage) ||
                newRoot == currentPage)
            {
                ResetAppeared(newRoot);
                if (whenLoaded != null)
                {
                    whenLoaded.BeginInvoke(x => { }, null);
                }
            }
            else
            {
                ChangeMain(newRoot);
            }
        }
    }

    public CustomNavigationPage GetNavigationPage<T>()
        where T : Page
    {
        var view = Resolver.Resolve<T>();
        var navPage = new CustomNavigationPage(view);
        navPage.BarTextColor = Color.Black;
        return navPage;
    }

    public NavigationHelper(Action<Page> changeMainPage)
    {
        this.changeMainPage = changeMainPage;
        actions = Resolver.Resolve<IActions>();
        mainView = this.GetNavigationPage<MainView>();
        loginView = this.GetNavigationPage<EnterCodeView>();
        // A relaunch in the same process replaces the navigator: the one before stops answering.
        TinyPubSub.Unsubscribe(App.MainNavigator);
        RegisterSubscribers();
        // After onboarding, the user is registered with the feedback service and the main flow
        // starts; otherwise the code-entry page is shown.
        if (Settings.OnboardingComplete)
        {
            RegisterUserOnFeedBackService();
            ShowMainApplication();
        }
        else
        {
            ShowLogin();
        }
    }

    private async void RegisterUserOnFeedBackService()
    {
        IFeedbackService feedbackservice = Resolver.Resolve<IFeedbackService>();
        // Registration runs only while the feedback service holds no SelectedPortal attribute for
        // the user.
        if (string.IsNullOrEmpty(feedbackservice.GetUserAttributeForKey("SelectedPortal")))
        {
            if (!string.IsNullOrEmpty(Settings.Email))
            {
                // Users with an email are identified by it in lower case; others are identified by
                // a random per-install id kept in secure storage, which is created the first time
                // it is needed.
                feedbackservice.SetUserEmailAndName(Settings.Email.ToLower(), Settings.FullName);
            }
            else
            {
                string idOrNull = await SecureStorage.GetAsync("My_APPID");
                if (idOrNull == null)
                {
                    idOrNull = Guid.NewGuid().ToString();
                    await SecureStorage.SetAsync("My_APPID", idOrNull);
                }

                feedbackservice.SetUserEmailAndName(idOrNull, Settings.CurrentCode);
            }

            // Marks the user as logged in and records the current portal; once the portal name is
            // non-empty, this block does not run again.
            feedbackservice.SetUserAttribute(new Dictionary<string, string>(){{"LoggedIn", "True"}, {"SelectedPortal", Settings.CurrentPortalName}});
            Settings.IsUserRegisterOnFeedback = true;
        }
    }

    void RegisterSubscribers()
    {
        // Handlers run on the main thread: show-onboarding and LOGOUT both log out, and a settings
        // update reruns the main flow.
        TinyPubSub.Subscribe(this, "show-onboarding", () => { Device.BeginInvokeOnMainThread(Logout); });
        TinyPubSub.Subscribe(this, Topics.LOGOUT, () => { Device.BeginInvokeOnMainThread(Logout); });
        TinyPubSub.Subscribe(this, Topics.SETTINGS_UPDATED, () => { Device.BeginInvokeOnMainThread(ShowMainApplication); });
        TinyPubSub.Subscribe(this, Topics.SHOW_WELCOME, () => { Device.BeginInvokeOnMainThread(ShowWelcome); });
    }

    /// <summary>
    /// A first sign-in with a code: the main flow, with the portal's welcome splash on top (it closes itself).
    /// </summary>
    void ShowWelcome()
    {
        ShowMainApplication();
        // The modal is pushed on currentPage right after ShowMainApplication returns, which can
        // happen while that method is still awaiting token refresh.
        currentPage.Navigation.PushModalAsync(Resolver.Resolve<OnboardingCompleteView>());
    }
}
