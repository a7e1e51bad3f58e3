/*
 * Page with compiled XAML; its view-model constructor hands over the page's navigation and binds
 * the view model.
 */
using ViewModels.BikeService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Views.BikeService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeServiceSelectDayView : ContentPage
    {
        /// <summary>
        /// Leaves BindingContext unset, so bindings resolve to nothing until one is assigned.
        /// </summary>
        public BikeServiceSelectDayView()
        {
            InitializeComponent();
        }

        public BikeServiceSelectDayView(BikeServiceSelectDayViewModel vm)
        {
            InitializeComponent();
            vm.Navigation = Navigation;
            BindingContext = vm;
        }
    }
}
