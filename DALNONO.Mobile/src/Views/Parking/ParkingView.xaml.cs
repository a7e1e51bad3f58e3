/*
 * Builds the parking page around a view model, either resolved or passed in, gives it the page's
 * navigation, binds it, and notifies it before each appearance.
 */
using DALNONO.Mobile.ViewModels.Parking;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Parking
{
    [Module("calvalin-kista-parking")]
	public partial class ParkingView
	{
		public ParkingView() : this(Resolver.Resolve<ParkingViewModel>())
		{
		}

		public ParkingView(ParkingViewModel vm)
		{
			InitializeComponent();
            // The view model gets this page's navigation so it can navigate from here.
            vm.Navigation = Navigation;
            BindingContext = vm;
		}

        protected override void OnAppearing()
        {
			(BindingContext as ViewModels.ViewModelBase).Appearing();
			base.OnAppearing();
        }
    }
}
