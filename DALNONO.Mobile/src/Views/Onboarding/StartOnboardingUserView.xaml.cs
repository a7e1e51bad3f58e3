/*
 * Shows the user onboarding start page: it binds a StartOnboardingUserViewModel, taken from
 * Resolver when none is passed, and forwards each appearance to the view model's Appearing.
 */
using DALNONO.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartOnboardingUserView : ContentPage
    {
        public StartOnboardingUserView()
            : this(Resolver.Resolve<StartOnboardingUserViewModel>())
        {

        }

        public StartOnboardingUserView(StartOnboardingUserViewModel vm)
        {
            InitializeComponent();
            // Hands the view model this page's Navigation.
            vm.Navigation = Navigation;
            BindingContext = vm;
        }

        /// <summary>
        /// The cast throws if BindingContext is replaced with something that is not a
        /// ViewModelBase.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModels.ViewModelBase)BindingContext).Appearing();
        }
    }
}
