/*
 * Shows a portal-selection onboarding page whose navigation bar starts hidden, hands the page's
 * Navigation to its view model, and gives that view model a delegate to show the bar again. Page
 * appearing and disappearing events are passed on to the view model.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPortalView : ContentPage
    {
        SelectPortalViewModel selectPortalViewModel;
        /// <summary>
        /// Resolves the view model from the container when the page is built without one.
        /// </summary>
        public SelectPortalView() : this(Resolver.Resolve<SelectPortalViewModel>())
        {
        }
        public SelectPortalView(SelectPortalViewModel vm)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            vm.Navigation = Navigation;
            BindingContext = selectPortalViewModel = vm;

            // The view model calls this later to bring back the bar hidden above.
            vm.SetBackNavigatioBar = delegate
            {
                NavigationPage.SetHasNavigationBar(this, true);
            };
        }
        /// <summary>
        /// Works only after construction, since it writes into the view model stored there.
        /// </summary>
        public void FromHomeView() 
        {
            selectPortalViewModel.FromHomeView = true;
        }
        /// <summary>
        /// The cast throws if BindingContext is later replaced by an object that is not a
        /// ViewModelBase.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            ((ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }
    }
}
