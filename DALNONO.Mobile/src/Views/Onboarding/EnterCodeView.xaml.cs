/*
 * Code-entry onboarding page that hands its view model the page's navigation and delegates for
 * starting and ending a login through the embedded authView, and submits the entered code when the
 * keyboard's done key is pressed. The view model's Appearing runs each time the page appears. At
 * the same moment, two looping slide animations start on the left and right views. Disappearing
 * cancels those loops.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Onboarding;
using IdentityModel.OidcClient;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterCodeView : GradientContentPage
    {
        /// <summary>
        /// The view model comes from Resolver, and this constructor chains to the one that takes
        /// it.
        /// </summary>
        public EnterCodeView()
            : this(Resolver.Resolve<EnterCodeViewModel>())
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).Appearing();
            // The two durations, 6 and 11 seconds, keep the two views from moving in step.
            AnimateOneRight(left, 6000);
            AnimateOneRight(right, 11000);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops both chains; OnAppearing starts them again.
            left.CancelAnimations();
            right.CancelAnimations();
        }

        void AnimateOneRight(View view, uint time = 4000)
        {
            // Each finished slide chains the opposite one, so the header bar moves back and forth
            // while the page is shown; a cancelled slide (true) ends the chain. The continuation may
            // run off the UI thread.
            _ = view.TranslateTo(500, 0, time, Easing.CubicInOut).ContinueWith(arg =>
            {
                if (!arg.Result)
                {
                    AnimateOneLeft(view, time);
                }
            });
        }

        void AnimateOneLeft(View view, uint time = 4000)
        {
            // Slides back to the view's resting x offset of 0, mirroring AnimateOneRight.
            _ = view.TranslateTo(0, 0, time, Easing.CubicInOut).ContinueWith(arg =>
            {
                if (!arg.Result)
                {
                    AnimateOneRight(view, time);
                }
            });
        }

        public EnterCodeView(EnterCodeViewModel vm)
        {
            InitializeComponent();
            EndColor = Color.FromHex("#ffffff");
            StartColor = Color.FromHex("#ffffff");
            NavigationPage.SetHasNavigationBar(this, false);

            vm.Navigation = this.Navigation;
            BindingContext = vm;
            // A finished login reports to vm.AuthenticationComplete, and a cancelled one reports
            // to AuthenticationCancelled.
            vm.StartAdLogin = async () => await authView.Start(vm.AuthenticationComplete, false);
            vm.StartAdLogout = () => authView.Logout();
            authView.OnCancel = vm.AuthenticationCancelled;

            codeEntry.Completed += (sender, e) =>
            {
                // The null-conditional makes the done key do nothing if the view model has no
                // Submit command.
                vm.Submit?.Execute(null);
            };

            // This Android setting is application-wide, so it stays in effect after this page is
            // left.
            Xamarin.Forms.Application.Current.On<Android>()
                .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
    }
}
