/*
 * Drives a promotional screen whose header, subtext and image follow the time of day. The
 * constructor builds a fixed list of three entries, and SetUiObject copies one entry's fields into
 * the three bound properties. Appearing repeats that choice, so returning to the page reflects the
 * current time. OpenWeorderCommnad opens Settings.WeorderURL in the system's preferred browser.
 */
using DALNONO.Mobile.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using static Xamarin.Essentials.Permissions;


namespace DALNONO.Mobile.ViewModels.Weorder
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class WeorderViewModel : ViewModelBase
    {
        /// <summary>
        /// The list has to be built before SetUiObject runs, because SetUiObject indexes into it.
        /// </summary>
        public WeorderViewModel() : base()
        {
            UiObjectList = CreateUiList();
            SetUiObject();
        }
        private List<WeorderUiModel> uiObjectList;

        public List<WeorderUiModel> UiObjectList
        {
            get { return uiObjectList; }
            set
            {
                if (Equals(UiObjectList, value))
                {
                    return;
                }

                uiObjectList = value;
                RaisePropertyChanged(PropertyName.UiObjectList);
            }
        }

        private string headerTextUI;

        public string HeaderTextUI
        {
            get { return headerTextUI; }
            set
            {
                if (string.Equals(headerTextUI, value, StringComparison.Ordinal))
                {
                    return;
                }

                headerTextUI = value;
                RaisePropertyChanged(PropertyName.HeaderTextUI);
            }
        }

        private string secondTextUI;

        public string SecondTextUI
        {
            get { return secondTextUI; }
            set
            {
                if (string.Equals(secondTextUI, value, StringComparison.Ordinal))
                {
                    return;
                }

                secondTextUI = value;
                RaisePropertyChanged(PropertyName.SecondTextUI);
            }
        }

        private string imageNameUI;

        public string ImageNameUI
        {
            get { return imageNameUI; }
            set
            {
                if (string.Equals(imageNameUI, value, StringComparison.Ordinal))
                {
                    return;
                }

                imageNameUI = value;
                RaisePropertyChanged(PropertyName.ImageNameUI);
            }
        }

        public ICommand OpenWeorderCommnad
        {
            get
            {
                return new Command(async () =>
                {
                    await Xamarin.Essentials.Browser.OpenAsync(Settings.WeorderURL, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                });
            }
        }

        /// <summary>
        /// Entry order matters: SetUiObject uses index 0 for breakfast, 1 for lunch and 2 for
        /// dinner.
        /// </summary>
        public List<WeorderUiModel> CreateUiList()
        {

            return new List<WeorderUiModel>
            {
                //    Morning, noon, night
                new WeorderUiModel { HeaderText = "Craving for a coffee & breakfast?", SecondText = "Tap below to start your day", ImageName = "weorder1.png" }, 
                new WeorderUiModel {  HeaderText = "Looking for lunch?", SecondText = "Tap below to order and pay", ImageName = "weorder1.png" },
                new WeorderUiModel {  HeaderText = "Looking for dinner?", SecondText = "Tap below to make it happen", ImageName = "weorder1.png" }
            };

        }

        public void SetUiObject()
        {            
            int choice = 0;
            var current = DateTime.Now.TimeOfDay;

            // This uses local device time. The night check comes first because a late hour such as
            // 23:00 would also pass the later 15:00 test.
            if (current > new TimeSpan(22, 00, 00) || current < new TimeSpan( 05, 00, 00))
            {
                 // Random.Next excludes its upper bound, so with three entries this is Next(0, 2)
                 // and yields 0 or 1.
                 choice = new Random().Next(0, UiObjectList.Count-1);
            }
            else if(current > new TimeSpan(15, 00, 00))
            {
                // The boundaries are strict: exactly 15:00 falls to lunch, exactly 22:00 to
                // dinner, and exactly 10:30 or 05:00 to breakfast. For example, 12:00 gives index
                // 1, "Looking for lunch?".
                choice = 2;
            }
            else if (current > new TimeSpan(10, 30, 00))
            {
                choice = 1;
            }
            else
            {
                choice = 0;
            }

            var item = UiObjectList[choice];
            
            HeaderTextUI = item.HeaderText;

            SecondTextUI = item.SecondText;

            ImageNameUI = item.ImageName;

        }

        public override void Appearing()
        {
            // Picks the entry again each time the page appears, since the one set at construction
            // may belong to an earlier part of the day.
            base.Appearing();

            SetUiObject();
        }

    }

    /// <summary>
    /// Plain data for one time-of-day variant; ImageName holds an image file name.
    /// </summary>
    public class WeorderUiModel
    {
        public string ImageName { get; set; }

        public string HeaderText { get; set; }

        public string SecondText { get; set; }
    }
}
