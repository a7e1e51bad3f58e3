/*
 * Holds two view models for the end of onboarding. One exposes the current portal logo for the
 * completion page; the other drives a three-slide carousel. Carousel Position advances through
 * MoveToNextPosition, which the first slide's button calls, or which the push-permission
 * subscription calls after the second slide's button requests permission. The last slide's button
 * either records the second launch and publishes SETTINGS_UPDATED, or pops the page, and each
 * position change is reported to tracking.
 */
using DALNONO.Mobile.Core.DependencyInjection;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Helpers;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class OnboardingCompleteViewModel : ViewModelBase
    {
        private string logoUrl;

        public string LogoUrl
        {
            get => logoUrl;
            set
            {
                if (string.Equals(logoUrl, value, StringComparison.Ordinal))
                    return;
                logoUrl = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reads the logo once at construction, so later changes to Settings.CurrentLogo are not
        /// reflected.
        /// </summary>
        public OnboardingCompleteViewModel() : base(default)
        {
            LogoUrl = Settings.CurrentLogo;
        }
    }

	public class OnboardingUserViewModel : ViewModelBase
	{
		public OnboardingUserViewModel() : base(default)
		{
			InitializeOnBoarding();

			// The subscription is removed when the permission request first reports back (not on
			// "Next" of the first slide), so later permission messages no longer advance the slides.
			TinyPubSubLib.TinyPubSub.Subscribe(this, "PushPermissionsRequested", () => {
				TinyPubSubLib.TinyPubSub.Unsubscribe("PushPermissionsRequested");
				Device.BeginInvokeOnMainThread(MoveToNextPosition);
			});
		}

		private void InitializeOnBoarding()
		{
			// Slide order matters, because ItemChangedCommand maps positions 0, 1 and 2 to
			// tracking names for these three slides in this order.
			this.Items = new ObservableCollection<Onboarding>()
			{
				new Onboarding(){Title = "Stay in touch with your teammates", Content = "Check out what your colleagues are up to and get relevant news about your workplace",  ImageUrl="Onboarding1.png",ButtemText= "Next",
					btnCommad = new Command(MoveToNextPosition), AnimationEnabled =  false },

				new Onboarding(){Title= "Be notified", Content = "Enable notifications to make sure you don’t miss a thing!", ImageUrl = "Onboarding22.png",ButtemText= "Enable notifications",
					btnCommad = new Command(NotificationAccess),AnimationEnabled = true  },

				new Onboarding(){Title="Expand your knowledge", Content = "Check out our knowledge center with a ton of educational videos at your fingertips!",ImageUrl="Onboarding3.png",ButtemText= "Let’s begin!",
					btnCommad = new Command(FinshOnboarding),AnimationEnabled =  false }
			};
		}

		/// <summary>
		/// Only requests permission. The slide advances when the PushPermissionsRequested message
		/// arrives, through the subscription made in the constructor.
		/// </summary>
		private async void NotificationAccess()
		{
			TrackingHelper.TrackActionEvent("Onboarding Enable Notifications");

			Bootstrapper.RequestPushPermissions();
		}

		/// <summary>
		/// The pre-increment raises Position by one, for example from 1 to 2, through the notifying
		/// setter. The second assignment matches the current value, so the setter returns early.
		/// </summary>
		private void MoveToNextPosition()
		{
			Position = ++Position;
			Position = Position;
		}

		/// <summary>
		/// On the first run FirsLunchSecondTime is false, so it is set and SETTINGS_UPDATED is
		/// published. When it is already set, the page is popped instead.
		/// </summary>
		private void FinshOnboarding()
		{
			if(!Settings.FirsLunchSecondTime)
			{
				Settings.FirsLunchSecondTime = true;
				TinyPubSubLib.TinyPubSub.Publish(Topics.SETTINGS_UPDATED);
			}
			else
			{
				Navigation.PopAsync();
			}
		}

		public ObservableCollection<Onboarding> Items
		{
			get => items;
			set
			{
				if (Equals(Items, value))
					return;
				items = value;
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Notifying ItemChangedCommand makes the binding fetch a fresh command instance at each
		/// move.
		/// </summary>
		public int Position
		{
			get => position;
			set
			{
				if (position == value)
					return;

				position = value;
				NotifyPropertyChanged(nameof(ItemChangedCommand));
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Tracks by the stored position rather than by the item passed in. Positions outside 0 to
		/// 2 send no event.
		/// </summary>
		public ICommand ItemChangedCommand => new Command<Onboarding>(item =>
		{
			switch (position)
			{

				case 0:
					TrackingHelper.TrackViewEvent("PaC Onboarding Updates");
					break;
				case 1:
					TrackingHelper.TrackViewEvent("PaC Onboarding Notifications");
					break;
				case 2:
					TrackingHelper.TrackViewEvent("PaC Onboarding Knowledge");
					break;

			}
		});

		private int position;
		private ObservableCollection<Onboarding> items;
	}
}
