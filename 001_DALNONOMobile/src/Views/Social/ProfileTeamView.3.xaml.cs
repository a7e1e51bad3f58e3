namespace DALNONO.Mobile.Views.Social
{
    using System;
    using Autofac;
    using DALNONO.Mobile.Common;
    using DALNONO.Mobile.Controllers.Social.Profile;
    using DALNONO.Mobile.Core.DependencyInjection;
    using DALNONO.Mobile.Core.Models.Social;
    using DALNONO.Mobile.Services;
    using DALNONO.Mobile.ViewModels;
    using DALNONO.Mobile.ViewModels.Social;
    using NodaTime;
    using Plugin.Connectivity;
    using TinyPubSub;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Team profile view.
    /// </summary>
    [Module("myteam")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileTeamView : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileTeamView"/> class.
        /// </summary>
        /// <param name="user">User-related data: token, ID and email.</param>
        /// <param name="userInfo">Remote user information.</param>
        public ProfileTeamView(User user, UserInfo userInfo)
        {
            this.InitializeComponent();

            var container = AppContainer.Build();
            // The date comes from the resolved clock in UTC, not the device time zone, so every
            // date field below starts from the same UTC calendar day.
            var localDate = container.Resolve<IClock>().GetCurrentInstant().InUtc().LocalDateTime.Date;
            var controller = container.Resolve<ITeamProfileController>();

            // One view model instance serves as the page's binding context and is shared by every
            // tab, so state set by one tab is visible to the others.
            ProfileTeamViewModel profileTeamViewModel = new ProfileTeamViewModel(controller)
            {
                Model = userInfo,
                Token = user.Token,
                OurDate = localDate,
                IntSelectedDate = localDate.StandardDaysBetween(new LocalDate(1900, 1, 1)),
                Today = localDate,
                Year = localDate.Year,
            };

            this.BindingContext = profileTeamViewModel;

            // The second argument is the tab id that the selection handler below switches on, so
            // each id must match one of its case labels.
            this.tabViewControl.TabItems.Add(new Xam.Plugin.TabView.TabItem(AppResources.Misc_MyTeam, "TeamTabView", new TeamTabView(controller, userInfo.EmployeeId, userInfo.Department.DepartmentId, user.Token) { BindingContext = profileTeamViewModel }));
            this.tabViewControl.TabItems.Add(new Xam.Plugin.TabView.TabItem(AppResources.Misc_Holidays, "HolidaysTabView", new HolidaysTabView(controller, userInfo.EmployeeId, user.Token) { BindingContext = profileTeamViewModel }));
            this.tabViewControl.TabItems.Add(new Xam.Plugin.TabView.TabItem(AppResources.Misc_Birthday, "BirthdayTabView", new BirthdayTabView(controller, userInfo.EmployeeId, user.Token) { BindingContext = profileTeamViewModel }));

            tabViewControl.UnselectedItemColor = Color.Gray;
            tabViewControl.BackgroundColor = Color.White;
            tabViewControl.IconSize = 20;

            // On iOS the tab items are stretched to fill the bar's width.
            tabViewControl.On<iOS>().SetItemPositioning(ItemPositioning.Fill);

            // Each time a tab is selected, its content's view model is given the signed-in user's
            // token again.
            tabViewControl.SelectedItemChanged += (sender, e) =>
            {
                if (e.SelectedItem is Xam.Plugin.TabView.TabItem tabItem)
                {
                    switch (tabItem.Id)
                    {
                        case "TeamTabView":
                            (tabItem.Content.BindingContext as TeamTabViewModel).Token = user.Token;
                            break;
                        case "CalendarTabView":
                            (tabItem.Content.BindingContext as CalendarTabViewModel).Token = user.Token;
                            break;
                        case "HolidaysTabView":
                            (tabItem.Content.BindingContext as HolidaysTabViewModel).Token = user.Token;
                            break;
                        case "BirthdayTabView":
                            (tabItem.Content.BindingContext as BirthdayTabViewModel).Token = user.Token;
                            break;
                    }
                }
            };

            // Tab bar tap events are published for every tab, so only those naming this page
            // trigger the connection check.
            typeof(TabbarTapEvent).Subscribe(async tabEvent =>
            {
                if (tabEvent.Tab == nameof(ProfileTeamView))
                {
                    await this.CheckInternetConnection();
                }
            });
        }

        /// <inheritdoc/>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = this.BindingContext as ProfileTeamViewModel;

            tabViewControl.TabItems[0].Content.BindingContext = viewModel;
            tabViewControl.TabItems[1].Content.BindingContext = viewModel;
            tabViewControl.TabItems[2].Content.BindingContext = viewModel;
            tabViewControl.TabItems[3].Content.BindingContext = viewModel;

            // Data is loaded only when a connection is present; when offline, the user sees the
            // alert and the view model is left untouched.
            if (await this.CheckInternetConnection())
            {
                var vm = this.BindingContext as ProfileTeamViewModel;
                // ConfigureAwait(true) resumes on the UI context, so bound properties changed
                // after loading are updated on the main thread.
                await vm.OnAppearingViewModel().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Returns the connectivity state read at the moment of the call; when it is false, the
        /// result is returned only after the user dismisses the alert.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> CheckInternetConnection()
        {
            var connected = CrossConnectivity.Current.IsConnected;
            if (!connected)
            {
                await DisplayAlert(
                    AppResources.Error_NoInternet,
                    AppResources.AppMsg_UnavailableOffline,
                    AppResources.AppMsg_OK);
            }

            return connected;
        }
    }
}
