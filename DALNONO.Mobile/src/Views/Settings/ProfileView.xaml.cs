/*
 * Displays the profile settings page: it gets a ProfileViewModel, either the one passed in or one
 * from Resolver, gives it this page's Navigation, binds it, and forwards the page's appear and
 * disappear events to it.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Settings;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Settings
{
    [Module("settings")]
    public partial class ProfileView : ContentPage
    {
        public ProfileView() : this(Resolver.Resolve<ProfileViewModel>()) { }

        public ProfileView(ProfileViewModel vm)
        {
            InitializeComponent();
        
            vm.Navigation = Navigation;

            BindingContext = vm;
         }

        
        /// <summary>
        /// The cast requires BindingContext to still be a ViewModelBase; any other binding context
        /// throws InvalidCastException here.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ((ViewModelBase)BindingContext).Disappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ((ViewModelBase)BindingContext).Appearing();
        }
    }
}
