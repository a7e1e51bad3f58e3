/*
 * Backs the home screen: it shows a loading state while widgets load, shows the selected location
 * name, and offers commands to open settings, messages and site selection. Widget progress arrives
 * through two TinyPubSub channels subscribed in the constructor, and each handler is posted to the
 * main thread, where it switches CurrentState between Loading and None. On each appearance it can
 * also push the user's notification settings to the server, while an access token exists and that
 * push has not yet succeeded.
 */
namespace DALNONO.Mobile.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using DALNONO.Mobile.Commands;
    using DALNONO.Mobile.Core.Helpers;
    using DALNONO.Mobile.Core.Rest.Models;
    using DALNONO.Mobile.Core.Services;
    using DALNONO.Mobile.Helpers;
    using DALNONO.Mobile.Interfaces;
    using DALNONO.Mobile.StateStore;
    using DALNONO.Mobile.UI.Dialogs;
    using DALNONO.Mobile.Views;
    using DALNONO.Mobile.Views.Onboarding;
    using DALNONO.Mobile.Views.Settings;
    using Microsoft.AppCenter.Crashes;
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Forms;

    public class HomeViewModel : ViewModelBase
    {
        private UserSettingsService _userSettingsService;
        private string backgroundImage;
        private string welcomeText;
        private LayoutState currentState;
        private string selcetedLocationName;
        private bool isVisibleWidgetList;
        private bool doAnimateWidgets = true;
        private ObservableCollection<IWidget> widgets;

        public HomeViewModel(Store store, UserSettingsService userSettingsService)
        {
            // Starts in Loading with the widget list visible, so the loading indicator shows until
            // the first Loading_widget_finished message arrives.
            this.CurrentState = LayoutState.Loading;
            this.IsVisibleWidgetList = true;
            this._userSettingsService = userSettingsService;

            TinyPubSubLib.TinyPubSub.Subscribe(this, "Loading_widget_finished", () =>
            {
                // The handler is posted to the main thread because it changes bound properties,
                // whichever thread publishes the message.
                Device.BeginInvokeOnMainThread(this.LoadingWidgetFinished);
            });

            TinyPubSubLib.TinyPubSub.Subscribe(this, "Loading_widget_started", () =>
            {
                Device.BeginInvokeOnMainThread(this.LoadingWidgetStarted);
            });
        }

        public string BackgroundImage
        {
            get => backgroundImage;
            set
            {
                if (string.Equals(backgroundImage, value))
                {
                    return;
                }

                backgroundImage = value;
                OnPropertyChanged(nameof(BackgroundImage));
            }
        }

        public string WelcomeText
        {
            get => welcomeText;
            set
            {
                if (string.Equals(welcomeText, value))
                {
                    return;
                }

                welcomeText = value;
                OnPropertyChanged(nameof(WelcomeText));
            }
        }

        public LayoutState CurrentState
        {
            get => this.currentState;
            set
            {
                if (this.currentState == value)
                {
                    return;
                }

                this.currentState = value;
                OnPropertyChanged(nameof(CurrentState));
            }
        }

        /// <summary>
        /// Computed from settings with no backing field, so it never raises a change itself;
        /// Appearing calls TriggerChanged for it so the view re-reads it each time the page shows.
        /// </summary>
        public bool CreatUpdateBntIsVisible => Core.Helpers.Settings.IsObterexUserClaim;

        public bool DoAnimateWidgets
        {
            get => this.doAnimateWidgets;
            set
            {
                if (this.doAnimateWidgets == value)
                {
                    return;
                }

                this.doAnimateWidgets = value;
                OnPropertyChanged(nameof(DoAnimateWidgets));
            }
        }

        public string SelcetedLocationName
        {
            get => this.selcetedLocationName;
            set
            {
                if (string.Equals(selcetedLocationName, value))
                {
                    return;
                }

                this.selcetedLocationName = value;
                OnPropertyChanged(nameof(SelcetedLocationName));
            }
        }

        public bool IsVisibleWidgetList
        {
            get => this.isVisibleWidgetList;
            set
            {
                if (this.isVisibleWidgetList == value)
                {
                    return;
                }

                this.isVisibleWidgetList = value;
                OnPropertyChanged(nameof(IsVisibleWidgetList));
            }
        }

        public ObservableCollection<IWidget> Widgets
        {
            get => this.widgets;
            set
            {
                if (object.Equals(widgets, value))
                {
                    return;
                }

                this.widgets = value;
                OnPropertyChanged(nameof(Widgets));
            }
        }

        public ICommand Settings => new Command(async () =>
        {
            // Returns before navigating until onboarding is complete, so settings cannot be opened
            // before then.
            if (!Core.Helpers.Settings.OnboardingComplete)
            {
                return;
            }

            await Navigation.PushAsync(Resolver.Resolve<SettingsView>());
        });

        public ICommand OpenMessagesView => new Command(async () =>
        {
            await Navigation.PushAsync(Resolver.Resolve<MessageView>());
        });

        public ICommand ChangeSite => new Command(async () =>
        {
            // Unlike ChangeSiteCommand, which hands over to the main navigator, this pushes the
            // portal page onto the current navigation stack.
            var view = Resolver.Resolve<SelectPortalView>();
            view.FromHomeView();
            {
                await Navigation.PushAsync(view);
            }
        });

        public ICommand CreatUpdateCommand => new CreatUpdateCommand(this);

        public ICommand ChangeSiteCommand => new Command(() =>
        {
            App.MainNavigator.ShowSelectPortal();
        });

        /// <summary>
        /// Because the method is async void, the base call and the location name update run at
        /// once, and the server round trip below finishes after the page is shown; its exceptions
        /// are caught locally.
        /// </summary>
        public override async void Appearing()
        {
            base.Appearing();

            this.TriggerChanged("CreatUpdateBntIsVisible");
            // Falls back to the fixed text "My location" when CurrentPortalTitle is null or empty.
            this.SelcetedLocationName = string.IsNullOrEmpty(Core.Helpers.Settings.CurrentPortalTitle) ?
                "My location" : Core.Helpers.Settings.CurrentPortalTitle;

            // Runs only with a stored token while UserNotificationSettingsIsSet is false. The flag
            // is set only after SetUserSettings succeeds, so a failure leaves it false and the
            // push is tried again on the next appearance.
            if (!string.IsNullOrEmpty(Core.Helpers.Settings.MWAccessToken) && !Core.Helpers.Settings.UserNotificationSettingsIsSet)
            {
                try
                {
                    // The current settings are read first so that all four notification choices
                    // are sent back unchanged; only the id and the site code come from local
                    // settings.
                    var userSettings = await this._userSettingsService.GetUserSettings(Core.Helpers.Settings.MWAccessToken);

                    // A null, empty or whitespace portal name is sent as an empty site code.
                    await
                        this._userSettingsService.SetUserSettings(
                            Core.Helpers.Settings.MWAccessToken,
                            new UserSettings()
                            {
                                Id = Core.Helpers.Settings.MWAOAuthId,
                                SelectedSiteCode = string.IsNullOrWhiteSpace(Core.Helpers.Settings.CurrentPortalName) ? string.Empty : Core.Helpers.Settings.CurrentPortalName,
                                NewsNotification = userSettings.NewsNotification,
                                CommentNotification = userSettings.CommentNotification,
                                UpdateNotification = userSettings.UpdateNotification,
                                BirthdayNotification = userSettings.BirthdayNotification,
                            });

                    Core.Helpers.Settings.UserNotificationSettingsIsSet = true;
                }
                catch (Exception ex)
                {
                    // The error report carries the user id, the message, the token expiry and the
                    // current local time, both times formatted as yyyy-MM-dd HH:mm:ss, so a report
                    // shows whether the token had expired when the call failed.
                    var props = new Dictionary<string, string>
                    {
                        { "MWAOAuthId", Core.Helpers.Settings.MWAOAuthId },
                        { "ex.meesage", ex.Message },
                        { "TokenValidTo", Core.Helpers.Settings.TokenValidTo.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    };

                    // The same properties go both to App Center Crashes and to the app's own
                    // tracker.
                    Crashes.TrackError(ex, props);
                    TrackingHelper.TrackExceptionEvent(ex.Message, "Set User Settings Action", true, props);
                }
            }
        }

        public void LoadingWidgetStarted()
        {
            CurrentState = LayoutState.Loading;
        }

        /// <summary>
        /// Leaves the loading state for None and shows the widget list again, even if it had been
        /// hidden.
        /// </summary>
        public void LoadingWidgetFinished()
        {
            CurrentState = LayoutState.None;
            IsVisibleWidgetList = true;
        }
    }
}
