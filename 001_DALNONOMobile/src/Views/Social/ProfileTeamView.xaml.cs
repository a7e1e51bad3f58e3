using DALNONO.Mobile.Resources;
using DALNONO.Mobile.ViewModels.News;
using DALNONO.Mobile.ViewModels.Social;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVAREN.Learn.Core.Modules;

namespace DALNONO.Mobile.Views.Social
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Module("myteam")]
    public partial class ProfileTeamView
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards.
        /// </summary>
        private ProfileTeamViewModel viewModel;

        public ProfileTeamView() : this(Resolver.Resolve<ProfileTeamViewModel>()) { }

        public ProfileTeamView(ProfileTeamViewModel vm)
        {
            InitializeComponent();
            viewModel = vm;
            this.BindingContext = vm;
            viewModel.Navigation = this.Navigation;
            // Starts the birthday header grey, so it matches the team tab being shown first.
            this.birthdayTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            this.tabViewControl.PositionChanged += TabViewControl_PositionChanged;
            viewModel.MoveToTeamTab = () =>
            {
                // Position 0 is the team tab.
                this.tabViewControl.SetPosition(0, false);
            };
        }

        private void TabViewControl_PositionChanged(object sender, Xam.Plugin.TabView.PositionChangedEventArgs e)
        {
            // Position 1 is the birthday tab; any other position counts as the team tab. The list
            // is reloaded on every switch to tab 1.
            if(e.NewPosition == 1)
            {
                viewModel.ShowUserBirthdayList();
                birthdayTab.HeaderTextColor = (Color)Application.Current.Resources["Petrol"];
                teamTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            }
            else
            {
                this.birthdayTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
                this.teamTab.HeaderTextColor = (Color)Application.Current.Resources["Petrol"];
            }
        }

        protected override void OnAppearing()
        {
            ((DALNONO.Mobile.ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((DALNONO.Mobile.ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }

        public void SetUserId(string id)
        {
            viewModel.UserId = id;
        }

        public void ShowUserBirthdayList()
        {
            // This only arms the switch. The view model decides when to invoke it, so the birthday
            // tab opens only once the view model is ready.
            viewModel.ShowUserBirthdayFromNotification = () =>
            {
                this.tabViewControl.SetPosition(1, false);
                // Clears the delegate inside its own run so the tab switch from a notification
                // happens only once; a later call to this method arms it again.
                viewModel.ShowUserBirthdayFromNotification = null;
            };
        }
    }
}
