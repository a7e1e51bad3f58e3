/*
 * Backs the contact-details settings screen. Each editable field reads from and writes straight to
 * Settings, so the only state kept here is the description and the version text. The constructor
 * sets a built-in description and fills VersionString from Xamarin.Essentials version tracking. It
 * then queues LoadDataAsync, which replaces the description with text from TextService. Leaving
 * the screen calls Settings.TrimString.
 */
using System;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using TinyPubSubLib;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Device = Xamarin.Forms.Device;

namespace DALNONO.Mobile.ViewModels.Settings
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class SettingsViewModel : ViewModelBase
    {
        private TextService _textService;
        private string description;
        private string version;

        public SettingsViewModel(TextService textService)
        {
            _textService = textService;
            // This built-in text is shown until LoadDataAsync replaces it.
            Description = "In order to facilitate fault reporting, please fill out your contact information below";

            // Queued on the UI thread, so it runs after the constructor has finished, including
            // the VersionString assignment below.
            Device.BeginInvokeOnMainThread(async () => { await LoadDataAsync(); });

            // The format is the current version, then " - ", then the build.
            VersionString = VersionTracking.CurrentVersion + " - " + VersionTracking.CurrentBuild;
        }

        public async Task LoadDataAsync()
        {
            // Whatever the service returns replaces the built-in text, and a null or empty result
            // clears it.
            Description = await _textService.GetStringAsync("Settings_Description", null, true, false);
        }

        public override void Disappearing()
        {
            base.Disappearing();
            Settings.TrimString();
        }

        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal))
                {
                    return;
                }

                description = value;
                TriggerChanged(nameof(Description));
            }
        }

        public string VersionString
        {
            get => version;
            set
            {
                if (string.Equals(version, value, StringComparison.Ordinal))
                {
                    return;
                }

                version = value;
                TriggerChanged(nameof(VersionString));
            }
        }

        /// <summary>
        /// The setter compares against the current Settings value, not a cached copy, so a change
        /// made elsewhere in Settings is respected. Unlike ProfileViewModel, there is no Name
        /// property here to announce.
        /// </summary>
        public string FirstName
        {
            get => Settings.FirstName;
            set
            {
                if (string.Equals(FirstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                // this makes sure, we don't purge cache, causing issues
                if (Settings.FirstName != value)
                {
                    Settings.FirstName = value;
                    // "name-changed" is published only when the stored value really changes.
                    TinyPubSub.Publish("name-changed", null);
                }

                TriggerChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => Settings.LastName;
            set
            {
                if (string.Equals(LastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.LastName = value;
                TriggerChanged(nameof(LastName));
            }
        }

        public string Email
        {
            get => Settings.Email;
            set
            {
                if (string.Equals(Email, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.Email = value;
                TriggerChanged(nameof(Email));
            }
        }

        public string Phone
        {
            get => Settings.Phone;
            set
            {
                if (string.Equals(Phone, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.Phone = value;
                TriggerChanged(nameof(Phone));
            }
        }

        /// <summary>
        /// Stored in Settings.Buildings under a different name from this property.
        /// </summary>
        public string BuildingDescription
        {
            get => Settings.Buildings;
            set
            {
                if (string.Equals(BuildingDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.Buildings = value;
                TriggerChanged(nameof(BuildingDescription));
            }
        }

        /// <summary>
        /// Reads and writes Settings.CurrentPortalTitle directly.
        /// </summary>
        public string PortalName
        {
            get => Settings.CurrentPortalTitle;
            set
            {
                if (string.Equals(PortalName, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.CurrentPortalTitle = value;
                TriggerChanged(nameof(PortalName));
            }
        }
    }
}
