/*
 * Xamarin.Forms page that binds a BikeServiceStatusViewModel, either newly made or passed in, and
 * tells it each time the page appears.
 */
using DALNONO.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels.BikeService;

namespace Views.BikeService
{
    [Module("calvalin-kista-bikeservice")]
    public partial class BikeServiceStatusView : ContentPage
    {
        public BikeServiceStatusView()
        {
            InitializeComponent();
            BindingContext = new BikeServiceStatusViewModel();
        }

        public BikeServiceStatusView(BikeServiceStatusViewModel vm)
        {
            InitializeComponent();
            // Gives the passed view model this page's navigation; the parameterless constructor
            // does not set it.
            vm.Navigation = this.Navigation;
            BindingContext = vm;
        }

        /// <summary>
        /// Calls the view model's Appearing before the base handler, so the binding context must be
        /// a BikeServiceStatusViewModel.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as BikeServiceStatusViewModel).Appearing();
            base.OnAppearing();
        }
    }
}
