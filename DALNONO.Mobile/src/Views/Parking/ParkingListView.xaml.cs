/*
 * Page that binds to the injected parking list view model, hands it this page's navigation and
 * notifies it each time the page appears.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Parking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingListView : ContentPage
    {
        public ParkingListView(ParkingListViewModel parkingListViewModel)
        {
            Title = "ParkingListView";
            // Set before InitializeComponent so XAML bindings resolve against the view model as
            // the markup loads.
            BindingContext = parkingListViewModel;
            InitializeComponent();

            // Lets the view model use this page's navigation stack.
            parkingListViewModel.Navigation = Navigation;
            BindingContext = parkingListViewModel;
        }

        /// <summary>
        /// Skips the notification when the binding context is not a ViewModelBase, since the cast
        /// then yields null.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as ViewModelBase)?.Appearing();
            base.OnAppearing();
        }
    }
}
