/*
 * Builds the grouped notification toggles of the settings page from store state: a push group from
 * UserSettings and the signed-in user, and an e-mail group from the SmartFlow setting. Push
 * toggles only change the in-memory userSettings through SwitchBehaviorsToggledCommand; those
 * values are sent by LoadDataAsync when the page disappears or when a
 * "notification-settings-updated" message arrives while it is visible. The e-mail toggle instead
 * dispatches an update action as soon as it changes, behind a loading dialog.
 */
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.StateStore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Settings
{
    public class NotificationSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned from every store state; the setter also announces SwitchBehaviorsToggledCommand
        /// so bindings fetch a fresh command object.
        /// </summary>
        UserSettings userSettings
        {
            get => _userSettings;
            set
            {
                if (Equals(_userSettings, value))
                    return;
                _userSettings = value;
                OnPropertyChanged(nameof(SwitchBehaviorsToggledCommand));
                OnPropertyChanged();
            }
        }

        private UserSettings _userSettings;

        private readonly UserSettingsService _userSettingsService;

        public NotificationSettingsViewModel(Store store, UserSettingsService userSettingsService) : base(null)
        {
            _userSettingsService = userSettingsService;

            // Runs on every state change, and each run replaces the push group in
            // NotificationSettingGroups with one holding the current values.
            store.Subscribe(state => state, appState => 
            {
                userSettings = appState.UserSettings;
                DALNONO.Mobile.Core.Social.Models.User user = appState.FirebaseUser;

                List<UserNotificationSetting> items = new List<UserNotificationSetting>();

                // Updates and Comments appear only for users with this claim, and Birthday
                // additionally needs a manager or grandparent flag on the Firebase user.
                if (DALNONO.Mobile.Core.Helpers.Settings.IsObterexUserClaim)
                {
                    items.Add(new UserNotificationSetting
                    {
                        Title = "Updates",
                        Description = "Social posts from your collegues",
                        Push = userSettings.UpdateNotification
                    });

                    items.Add(new UserNotificationSetting
                    {
                        Title = "Comments",
                        Description = "Comments on post from collegues",
                        Push = userSettings.CommentNotification
                    });

                    if (user.IsManager || user.IsGrandParent)
                    {
                        items.Add(new UserNotificationSetting
                        {
                            Title = "Birthday",
                            Description = "Collegues birthday is today",
                            Push = userSettings.BirthdayNotification
                        });
                    }
                }
                // Workplace news is added for every user, so the push group is never empty.
                items.Add(new UserNotificationSetting
                {
                    Title = "Workplace news",
                    Description = "News about your workplace",
                    Push = userSettings.NewsNotification
                });

                UserNotificationSettingGroup appUserNotifcationSettings = new UserNotificationSettingGroup("Push notifications", items);

                // Order example: groups [Push(old), E-mail] become [E-mail] after the filter and
                // [Push(new), E-mail] after Prepend, so the push group stays first.
                NotificationSettingGroups = NotificationSettingGroups.Where(g => g.Name != appUserNotifcationSettings.Name).Prepend(appUserNotifcationSettings).ToList();
            });

            // Each new SmartFlow value rebuilds Settings and the e-mail group through
            // PopulateSettings.
            store.Subscribe(state => state.SmartFlowNotificationSetting, (obj) => 
            {
                Settings = PopulateSettings(obj);
            });
        }

        /// <summary>
        /// Returns a one-element list holding the given object, or an empty list for null; in the
        /// null case NotificationSettingGroups is left alone, so an earlier e-mail group stays
        /// shown.
        /// </summary>
        private List<NotificationSetting> PopulateSettings(NotificationSetting smartFlowNotificationSetting)
        {
            var settings = new List<NotificationSetting>();
            if (smartFlowNotificationSetting != null)
            {

                UserNotificationSetting letterAndParcelsSetting = new UserNotificationSetting
                {
                    Title = "Letter & parcels",
                    Description = "When you receive a new letter or parcel",
                    Push = smartFlowNotificationSetting.Email
                };

                // Follows the push group in the same list, replacing the e-mail group of an earlier
                // store update.
                NotificationSettingGroups = NotificationSettingGroups.Where(g => g.Name != "E-mail notifications").Append(new UserNotificationSettingGroup("E-mail notifications", new List<UserNotificationSetting> { letterAndParcelsSetting })).ToList();

                // The handler runs for every property change the item raises and writes the toggle
                // into the same smartFlowNotificationSetting object before sending it with the
                // item's title; the using block disposes the dialog also when the action throws.
                letterAndParcelsSetting.PropertyChanged += async (object sender, PropertyChangedEventArgs e) =>
                {
                    using (var dlg = UserDialogs.Instance.Loading("Updating settings"))
                    {
                        if (((UserNotificationSetting)sender).Title == "Letter & parcels")
                        {
                            smartFlowNotificationSetting.Email = ((UserNotificationSetting)sender).Push;
                        }
                        else
                        {
                            smartFlowNotificationSetting.Push = ((UserNotificationSetting)sender).Push;
                        }

                        await Resolver.Resolve<Actions>().UpdateNotificationSettings(smartFlowNotificationSetting, ((UserNotificationSetting)sender).Title);
                        dlg.Hide();
                    }
                };

                settings.Add(smartFlowNotificationSetting);
            }
            return settings;
        }

        private List<NotificationSetting> settings;
        public List<NotificationSetting> Settings
        {
            get => settings;
            set
            {
                // Equals on lists compares references, so any newly built list is stored and
                // announced.
                if (Equals(Settings, value))
                    return;

                settings = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The case labels must match the Title strings set in the constructor; other titles, such
        /// as the e-mail item, fall through and change nothing. A new Command is created on each
        /// read.
        /// </summary>
        public ICommand SwitchBehaviorsToggledCommand => new Command(obj =>
        {
            if (obj is UserNotificationSetting setting)
            {
                switch (setting.Title)
                {
                    case "Updates":
                        userSettings.UpdateNotification = setting.Push;
                        break;
                    case "Comments":
                        userSettings.CommentNotification = setting.Push;
                        break;
                    case "Workplace news":
                        userSettings.NewsNotification = setting.Push;
                        break;
                    case "Birthday":
                        userSettings.BirthdayNotification = setting.Push;
                        break;
                    default:
                        break;
                }
            }
        });

        private List<UserNotificationSettingGroup> notificationSettingGroups = new List<UserNotificationSettingGroup>();
        public List<UserNotificationSettingGroup> NotificationSettingGroups
        {
            get => notificationSettingGroups;
            private set
            {
                if (Equals(NotificationSettingGroups, value))
                    return;
                notificationSettingGroups = value;
                OnPropertyChanged();
            }
        }

        public override void Disappearing()
        {
            base.Disappearing();

            // Listening for update messages ends before the final save below is queued.
            TinyPubSubLib.TinyPubSub.Unsubscribe("notification-settings-updated");

            Device.BeginInvokeOnMainThread(async () => { await LoadDataAsync(); });
        }

        public override void Appearing()
        {
            base.Appearing();

            // While the page is visible, each update message queues LoadDataAsync on the UI
            // thread.
            TinyPubSubLib.TinyPubSub.Subscribe(this, "notification-settings-updated", () =>
            {
                Device.BeginInvokeOnMainThread(async () => { await LoadDataAsync(); });
            });
        }

        /// <summary>
        /// First passes the current userSettings to the settings action, then, only with a
        /// non-empty access token and non-null settings, sends them to the user-settings service.
        /// </summary>
        public async Task LoadDataAsync()
        {
            await Resolver.Resolve<Actions>().GetOrSetUserSettingsAction(userSettings);

            if (!string.IsNullOrEmpty(DALNONO.Mobile.Core.Helpers.Settings.MWAccessToken) && userSettings != null)
            {
                await _userSettingsService.SetUserSettings(DALNONO.Mobile.Core.Helpers.Settings.MWAccessToken, userSettings);
            }
        }
    }
}
