/*
 * Shows the bike-service page, passing the injected view model the page's navigation and making it
 * the binding context, then telling it each time the page appears.
 */
using DALNONO.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;
using ViewModels.BikeService;
using DALNONO.Mobile.ViewModels;
using XamForms.Controls;

namespace Views.BikeService
{
    [Module("bike-service")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeServiceView : ContentPage
    {
        public BikeServiceView(BikeServiceViewModel vm)
        {
            InitializeComponent();
            vm.Navigation = this.Navigation;
            BindingContext = vm;
        }

        /// <summary>
        /// The cast assumes BindingContext is still a ViewModelBase; if it is replaced with null or
        /// another type, this throws.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
    }
}
