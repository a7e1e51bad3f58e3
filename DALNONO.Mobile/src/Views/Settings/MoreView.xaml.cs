/*
 * Settings page code-behind that takes its view model from the caller or Resolver, gives it the
 * page's navigation, binds to it, and tells it when the page appears.
 */
using DALNONO.Mobile.ViewModels.Settings;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreView
    {
        private readonly MoreViewModel _viewModel;

        public MoreView() : this(Resolver.Resolve<MoreViewModel>())
        {
        }

        public MoreView(MoreViewModel vm)
        {
            InitializeComponent();

            // Gives the view model this page's navigation so it can push or pop pages.
            vm.Navigation = Navigation;

            BindingContext = _viewModel = vm;
        }

        protected override void OnAppearing()
        {
            // Runs the view model's appearing logic before the base handler.
            _viewModel?.Appearing();
            
            base.OnAppearing();
        }
    }
}
