/*
 * Page that binds a resolved ParkingSpotViewModel, notifies it when shown, then awaits enabling
 * GPS on the map control.
 */
using System;
using DALNONO.Mobile.Converters;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Parking;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Parking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindParkingView : ContentPage
    {
        /// <summary>
        /// Takes the view model from Resolver and chains to the constructor that accepts one.
        /// </summary>
        public FindParkingView() : this(Resolver.Resolve<ParkingSpotViewModel>())
        {
        }

        protected override async void OnAppearing()
        {
            (BindingContext as ViewModelBase)?.Appearing();

            base.OnAppearing();

            await map.EnableGPS();
        }

        public FindParkingView(ParkingSpotViewModel vm)
        {
            InitializeComponent();
            // Gives the view model this page's navigation before it becomes the binding context.
            vm.Navigation = Navigation;
            BindingContext = vm;
        }
    }
}
