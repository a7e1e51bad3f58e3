/*
 * Builds a XAML-compiled page, takes its view model from Resolver or the caller, hands that view
 * model this page's navigation and binds the page to it.
 */
using DALNONO.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Module("onboarding")]
    public partial class OnboardingUserView : ContentPage
    {
        public OnboardingUserView() : this(Resolver.Resolve<OnboardingUserViewModel>())
        {
        }

        public OnboardingUserView(OnboardingUserViewModel vm)
        {
            InitializeComponent();
            // A null view model throws here.
            vm.Navigation = Navigation;
            BindingContext = vm;
        }
    }
}
