/*
 * Binds a ParkingAndChargingViewModel, resolved when none is passed, to this page and gives it the
 * page's navigation; on appearing, it notifies the view model, then enables GPS on both map
 * controls.
 */
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels.Parking;
using DALNONO.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using DALNONO.Mobile.Controls;

namespace DALNONO.Mobile.Views.Parking
{
    public partial class ElectricParkingView : ContentPage
    {
        public ElectricParkingView() : this(Resolver.Resolve<ParkingAndChargingViewModel>())
        {
        }

        public ElectricParkingView(ParkingAndChargingViewModel vm)
        {
            InitializeComponent();
            vm.Navigation = this.Navigation;
            this.BindingContext = vm;
        }

        protected override async void OnAppearing()
		{

			ViewModelBase viewmodel = this.BindingContext as ViewModelBase;
			if (viewmodel != null)
			{
				viewmodel.Appearing();
			}
			base.OnAppearing();
            // These awaits run in sequence, so mapAndroid's GPS is enabled only after map's call
            // completes.
            await map.EnableGPS();
        await mapAndroid.EnableGPS();

        }
       
    }
}
