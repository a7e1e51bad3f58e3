/*
 * Starts user onboarding in two ways: a skip command that sets the first-run flag and publishes a
 * settings update, and a command that pushes the onboarding view resolved from the container.
 */
using System;
using System.Windows.Input;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.UI.Dialogs;
using DALNONO.Mobile.Views.Onboarding;
using TinyPubSubLib;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class StartOnboardingUserViewModel : ViewModelBase
    {
        public StartOnboardingUserViewModel() : base(null) { }

        /// <summary>
        /// Publishes only the first time; after the flag is set, further taps do nothing.
        /// </summary>
        public ICommand SkipCommand => new Command( () =>
        {
            if (!Settings.FirsLunchSecondTime)
            {
                // The flag is set before publishing, so any subscriber that reads it already sees
                // true.
                Settings.FirsLunchSecondTime = true;
                TinyPubSub.Publish(Topics.SETTINGS_UPDATED);
            }
        });

        public ICommand ShowMeAroundCommand
        {
            get
            {
                // Each read of this property creates a new Command, and the view is resolved anew
                // on every execution.
                return new Command( async () =>
                {
                await Navigation.PushAsync(Resolver.Resolve<OnboardingUserView>());
                });
            }
        }
    }
}
