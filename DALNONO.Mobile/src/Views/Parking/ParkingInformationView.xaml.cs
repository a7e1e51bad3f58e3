/*
 * Page that loads its compiled XAML, passes its navigation to the given view model, then binds to
 * it.
 */
using DALNONO.Mobile.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Parking {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParkingInformationView : ContentPage {

		public ParkingInformationView(ParkingInformationViewModel vm) {
			this.InitializeComponent();
			// The view model receives this page's navigation object.
			vm.Navigation = this.Navigation;
			this.BindingContext = vm;
		}

	}

}
