/*
 * Binds the onboarding-complete page to its view model, then closes it as an animated modal about
 * 1.5 seconds after construction.
 */
using System.Threading.Tasks;
using DALNONO.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Onboarding
{
    public partial class OnboardingCompleteView : ContentPage
    {
        public OnboardingCompleteView(OnboardingCompleteViewModel vm)
        {
            InitializeComponent();
            vm.Navigation = Navigation;
            BindingContext = vm;

            Task.Delay(1500).ContinueWith(arg =>
            {
                // The delay continuation may run off the UI thread, so the pop is sent to the main
                // thread.
                Device.BeginInvokeOnMainThread(() => { Navigation.PopModalAsync(true); });
            });
        }
    }
}
