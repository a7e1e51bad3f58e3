/*
 * Shows the deliveries page: the parameterless constructor resolves a DeliveriesViewModel and
 * chains to the other, which binds the page to it and gives it the page's Navigation; each
 * appearance calls the view model's Appearing before the base handler.
 */
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.ViewModels.MyDeliveries;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.MyDeliveries
{
    [Module("deliveries")]
    [Widget("deliveries")]
    public partial class DeliveriesView : ContentPage, IWidgetProvider
    {
        readonly DeliveriesViewModel viewModel;
        public DeliveriesView()
            : this(Resolver.Resolve<DeliveriesViewModel>())
        {
        }

        public DeliveriesView(DeliveriesViewModel viewModel)
        {
            // Must run first so segmentedControl exists before its color is set below.
            InitializeComponent();

            this.viewModel = viewModel;

            BindingContext = viewModel;
            viewModel.Navigation = Navigation;

            // Fix selection color for iOS 13.0
            segmentedControl.SelectedTextColor = (Xamarin.Essentials.DeviceInfo.Version.Major >= 13 ? Xamarin.Forms.Color.Black : Xamarin.Forms.Color.Wheat);
        }

        protected override void OnAppearing()
        {
            viewModel.Appearing();

            base.OnAppearing();
        }

        /// <summary>
        /// The body is empty, so calling it has no effect.
        /// </summary>
        public void InitiateFetch()
        {
        }
    }
}
