/*
 * Drives the onboarding sign-in screen, which offers two routes: entering a portal code, or
 * signing on through a web-view identity flow. Submit checks connectivity and a non-blank code,
 * then ValidatePortalCode asks PortalCodeService for matching portals. One match is saved and
 * announced at once; several send the user to portal selection. The web flow starts and ends
 * through the StartAdLogin and StartAdLogout delegates that the view assigns, and its results
 * return through AuthenticationComplete or AuthenticationCancelled. Results go into the static
 * Settings store and out as TinyPubSub topics, while bound flags such as ShowLoginWebView and
 * NoAccessIsVisible switch which panels are visible.
 */
using DALNONO.Mobile.Core.DependencyInjection;
using System.Windows.Input;
using Acr.UserDialogs;
using DALNONO.Mobile.Core;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.StateStore;
using IdentityModel.OidcClient;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.UI.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class EnterCodeViewModel : ViewModelBase
    {
        private readonly PortalCodeService _portalCodeService;
        private readonly Actions actions;
        /// <summary>
        /// Resolved in the constructor and resolved again in RegisterUserOnFeedBackService, so it
        /// cannot be readonly.
        /// </summary>
        private IFeedbackService feedbackservice;
        private UserSettingsService _userSettingsService;

        /// <summary>
        /// Passes default to the base constructor and sets the base class's
        /// CanHardwareNavigateBackwards flag to false for this screen.
        /// </summary>
        public EnterCodeViewModel(PortalCodeService portalCodeService, UserSettingsService userSettingsService, Actions actions) : base(default)
        {
            _portalCodeService = portalCodeService;
            _userSettingsService = userSettingsService;
            this.actions = actions;
            CanHardwareNavigateBackwards = false;
            feedbackservice = Resolver.Resolve<IFeedbackService>();
        }

        /// <summary>
        /// Assigned by the view. A change also raises PropertyChanged for ADLogin, whose command
        /// invokes this delegate, so bindings re-read the command.
        /// </summary>
        public Action StartAdLogin
        {
            get => startAdLogin;
            internal set
            {
                if (Equals(startAdLogin, value))
                    return;
                startAdLogin = value;
                NotifyPropertyChanged(nameof(ADLogin));
                NotifyPropertyChanged(nameof(StartAdLogin));
            }
        }

        /// <summary>
        /// Raises PropertyChanged for Logout as well, because the Logout command calls this
        /// delegate first.
        /// </summary>
        public Action StartAdLogout
        {
            get => startAdLogout;
            internal set
            {
                if (Equals(startAdLogout, value))
                    return;
                startAdLogout = value;
                NotifyPropertyChanged(nameof(Logout));
                NotifyPropertyChanged(nameof(StartAdLogout));
            }
        }

        /// <summary>
        /// Bound to the code entry. Appearing resets it to empty, and Submit trims it before
        /// validation.
        /// </summary>
        public string Code
        {
            get => code;
            set
            {
                if (string.Equals(code, value, StringComparison.Ordinal))
                    return;
                code = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Filled from Settings.Email only when a verified user has no sites, for display beside
        /// the no-access panel.
        /// </summary>
        public string UserEmail
        {
            get => userEamil;
            set
            {
                if (string.Equals(userEamil, value, StringComparison.Ordinal))
                    return;
                userEamil = value;
                NotifyPropertyChanged();
            }
        }

        public string Url
        {
            get => url;
            set
            {
                if (string.Equals(url, value, StringComparison.Ordinal))
                    return;
                url = value;
                NotifyPropertyChanged();
            }
        }

        public bool NoAccessIsVisible
        {
            get => noAccessIsVisible;
            set
            {
                if (noAccessIsVisible == value)
                    return;
                noAccessIsVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool ShowLoginWebView
        {
            get => showLoginWebView;
            set
            {
                if (showLoginWebView == value)
                    return;
                showLoginWebView = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// DoLoginWithCode and BackCommand toggle this flag to switch between choosing a sign-in
        /// route and entering a code. Submit clears it after validation.
        /// </summary>
        public bool LoginWithCode
        {
            get => loginWithCode;
            set
            {
                if (loginWithCode == value)
                    return;
                loginWithCode = value;
                NotifyPropertyChanged();
            }
        }

        public bool NoPortalVisible
        {
            get => noPortalVisible;
            set
            {
                if (noPortalVisible == value)
                    return;
                noPortalVisible = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new Command instance, so a binding that
        /// re-reads a property gets a fresh object.
        /// </summary>
        public ICommand DoLoginWithCode => new Command(() =>
        {
            TrackingHelper.TrackActionEvent("EnterCodeViewCode");
            LoginWithCode = true;
        });

        public ICommand BackCommand => new Command(() => { LoginWithCode = false; });

        /// <summary>
        /// The view's sign-out delegate runs first. Then stored user settings are reset, a freshly
        /// resolved Actions instance signs out, and LOGOUT is published before both panels are
        /// hidden.
        /// </summary>
        public ICommand Logout => new Command(() =>
        {
            StartAdLogout?.Invoke();
            Settings.ResetUserSettings();
            Resolver.Resolve<Actions>().SignOut();
            TinyPubSubLib.TinyPubSub.Publish(Topics.LOGOUT);
            NoPortalVisible = false;
            NoAccessIsVisible = false;
        });
        
        /// <summary>
        /// An alert is shown and nothing else happens when NetworkAccess is not Internet or the
        /// code is blank or whitespace. After validation, the panel flags and IsEmailAuthenticated
        /// are reset whether ValidatePortalCode returned true or false.
        /// </summary>
        public ICommand Submit => new Command(async () =>
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    DisplayError("You must enter a valid code!");
                    return;
                }

                await ValidatePortalCode(Code.Trim());
                NoPortalVisible = false;
                Settings.IsEmailAuthenticated = false;
                LoginWithCode = false;
            }
            else
            {
                DisplayError("You do not have internet connection");
            }
        });

        /// <summary>
        /// On Android, push permission is requested first. Then the tracking event is sent, the web
        /// view is shown, and the view's delegate starts the sign-on, in that order.
        /// </summary>
        public ICommand ADLogin => new Command(() =>
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    Bootstrapper.RequestPushPermissions.Invoke();
                }
                TrackingHelper.TrackActionEvent("EnterCodeViewEmail");
                ShowLoginWebView = true;
                StartAdLogin?.Invoke();
            }
            else
            {
                DisplayError("You do not have internet connection");
            }
        });

        /// <summary>
        /// Reads the results by position. Index 0 carries the identity and access tokens of the
        /// main sign-in, index 1's access token goes to SmartFlowToken, and index 2's goes to
        /// MWAccessToken. A null entry or an empty token leaves that setting unchanged. An empty
        /// list only hides the web view.
        /// </summary>
        public void AuthenticationComplete(List<LoginResult> results)
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            if (results.Count > 0)
            {
                var firstAuth = results[0];
                var secondAuth = results[1];
                var thirdAuth = results[2];

                if (secondAuth != null && !string.IsNullOrEmpty(secondAuth.AccessToken))
                {
                    Settings.SmartFlowToken = secondAuth.AccessToken;
                }

                if (thirdAuth != null && !string.IsNullOrEmpty(thirdAuth.AccessToken))
                {
                    Settings.MWAccessToken = thirdAuth.AccessToken;
                }

                // The identity token is parsed before the main-thread hop. Its claims feed
                // Settings.UpdateUserDataFromToken, which the checks below then read.
                var userTokenData = tokenHandler.ReadToken(firstAuth.IdentityToken) as JwtSecurityToken;

                // The rest runs on the main thread, as the bound properties and the navigation it
                // changes must; a failure hides the sign-on view and is shown to the user.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        NoPortalVisible = false;
                        Settings.IsEmailAuthenticated = true;
                        Settings.AccessToken = firstAuth.AccessToken;
                        Settings.UpdateUserDataFromToken(userTokenData);

                        // There are three outcomes. An unverified email goes to portal selection.
                        // A verified user without sites sees the no-access panel. A verified user
                        // with sites has the token expiry stored, is registered for feedback, and
                        // has a saved site looked up.
                        if (Settings.IsEmailVerified)
                        {
                            if (Settings.UserHasSites)
                            {
                                Settings.TokenValidTo = tokenHandler.ReadToken(firstAuth.AccessToken).ValidTo;
                                RegisterUserOnFeedBackService();
                                // Uses MWAccessToken, which was set above from the third result
                                // when that result had a token.
                                var userSettings = await _userSettingsService.GetUserSettings(Settings.MWAccessToken);
                                if (!string.IsNullOrEmpty(userSettings.SelectedSiteCode))
                                {
                                    // The saved site code is matched against the portals the
                                    // access token grants, using ordinary string equality. When
                                    // nothing matches, the portal settings are left as they were,
                                    // but SETTINGS_UPDATED is still published.
                                    var portalCodeObjItem = (await _portalCodeService.GetAvailablePortalFromToken(Settings.AccessToken))
                                        .FirstOrDefault(x => x.PortalCode.Equals(userSettings.SelectedSiteCode));
                                    if (portalCodeObjItem != null)
                                    {
                                        Settings.UpdateFromPortal(portalCodeObjItem);
                                        Settings.SetColorsFromSettings(portalCodeObjItem);
                                    }

                                    TinyPubSubLib.TinyPubSub.Publish(Topics.SETTINGS_UPDATED);
                                    ShowLoginWebView = false;
                                }
                                else if (Settings.IsObterexUserClaim)
                                {
                                    var portalCodeObjItem = new PortalCodeObjItem() { PortalCode = "COORMW-GENERAL" };
                                    Settings.UpdateFromPortal(portalCodeObjItem);
                                    Settings.SetColorsFromSettings(portalCodeObjItem);
                                    TinyPubSubLib.TinyPubSub.Publish(Topics.SETTINGS_UPDATED);
                                    ShowLoginWebView = false;
                                }
                                else
                                {
                                    // Any other user with sites but no saved site picks a portal
                                    // on the selection page.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        ShowLoginWebView = false;
                                        App.MainNavigator.ShowSelectPortal();
                                    });
                                }


                            }
                            else
                            {
                                UserEmail = Settings.Email;
                                NoAccessIsVisible = true;
                                ShowLoginWebView = false;
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                ShowLoginWebView = false;
                                App.MainNavigator.ShowSelectPortal();
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        ShowLoginWebView = false;
                        await ExceptionHelper.HandleAsync(e, "Unable to complete sign-in, please try again");
                    }
                });
            }
            else
            {
                ShowRegularLogin();
            }
        }

        /// <summary>
        /// Returns false after showing an alert when no portals are found or a call throws.
        /// HttpRequestException gets a connectivity message; any other exception gets a message
        /// naming the code. On success, the code is stored, an app id is read or created, and the
        /// flow branches on the number of portals found.
        /// </summary>
        public async Task<bool> ValidatePortalCode(string code)
        {
            try
            {
                var availablePortalCodeList = await _portalCodeService.GetAvailablePortalCodeList(code);
                if (availablePortalCodeList is null || !availablePortalCodeList.Any())
                {
                    DisplayError("Can't find any portals based on that code, try again!");
                    return false;
                }

                Settings.CurrentCode = code;
                // The id is kept in SecureStorage under a fixed key. If saving a new id fails, the
                // failure is tracked and the new id is still used for this run.
                var id = await SecureStorage.GetAsync("My_APPID");
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                    try
                    {
                        await SecureStorage.SetAsync("My_APPID", id);
                    }
                    catch (Exception e)
                    {
                        TrackingHelper.TrackExceptionEvent(e.Message, "Unable to create appid");
                    }
                }

                Settings.MWAOAuthId = $"User {id} logged in with onboardning code: {code}";
                // With exactly one portal, it is saved at once, and SETTINGS_UPDATED is published
                // if onboarding was already complete, otherwise SHOW_WELCOME. With two or more,
                // feedback is tagged with the id and code, and the user chooses on the selection
                // page.
                if (availablePortalCodeList.Count == 1)
                {
                    SelectPortalViewModel.SaveSettingsFromSelection(availablePortalCodeList.FirstOrDefault());
                    TinyPubSubLib.TinyPubSub.Publish(Settings.OnboardingComplete ? Topics.SETTINGS_UPDATED : Topics.SHOW_WELCOME);
                }
                else
                {
                    feedbackservice.SetUserEmailAndName(id, code);
                    Device.BeginInvokeOnMainThread(
                        () =>
                        {
                            Settings.UserLoginWithCode = true;
                            App.MainNavigator.ShowSelectPortal();
                            ShowLoginWebView = false;
                        });
                }

                return true;
            }
            catch (System.Net.Http.HttpRequestException e)
            {
                await ExceptionHelper.HandleAsync(e, $"Unable to validate code, please check internet connectivity");
            }
            catch (Exception e)
            {
                await ExceptionHelper.HandleAsync(e, $"Error validating code: {code}");
            }

            return false;
        }

        /// <summary>
        /// Only hides the web view, on the main thread. The awaited completed task has no effect.
        /// </summary>
        public void AuthenticationCancelled()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                ShowLoginWebView = false;
                await Task.FromResult<bool>(true);
            });
        }

        /// <summary>
        /// Clears Code so an earlier entry is gone each time the page appears.
        /// </summary>
        public override void Appearing()
        {
            base.Appearing();
            Code = string.Empty;
        }

        /// <summary>
        /// Queues the alert on the main thread and returns at once, so callers carry on without
        /// waiting for the user to dismiss it.
        /// </summary>
        private void DisplayError(string msg)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await UserDialogs.Instance.AlertAsync(msg, "Sorry");
            });
        }

        private void ShowRegularLogin()
        {
            Device.BeginInvokeOnMainThread(() => { ShowLoginWebView = false; });
        }

        private Action startAdLogin;
        private Action startAdLogout;
        private string code;
        private string userEamil;
        private string url;
        private bool noAccessIsVisible;
        private bool showLoginWebView;
        private bool loginWithCode;
        private bool noPortalVisible;

        /// <summary>
        /// Re-resolves the feedback service and tags the user with the lower-cased email, the full
        /// name and a LoggedIn attribute. Settings.Email must not be null here, because ToLower is
        /// called on it.
        /// </summary>
        private void RegisterUserOnFeedBackService()
        {
            feedbackservice = Resolver.Resolve<IFeedbackService>();
            feedbackservice.SetUserEmailAndName(Settings.Email.ToLower(), Settings.FullName);
            feedbackservice.SetUserAttribute(new Dictionary<string, string> {{"LoggedIn", "True"}});
        }
    }
}
