using System;
using DALNONO.Mobile.Clients;
using DALNONO.Mobile.Clients.Popups;
using DALNONO.Mobile.Resources.Themes;
using DALNONO.Mobile.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    public partial class ServiceRequestDetailView : ContentPage
    {
        /// <summary>
        /// Page for one booking; the id "DUMMYID" switches the view model into demo mode instead of
        /// a normal booking.
        /// </summary>
        public ServiceRequestDetailView(string bookingId)
        {
            InternetService.Instance.CheckInternet();

            this.InitializeComponent();
            this.BindingContext = new ViewModels.ServiceRequestDetailViewModel
            {
                BookingId = bookingId
            };

            // Equals throws if bookingId is null, so callers must pass an id.
            if (bookingId.Equals("DUMMYID"))
            {
                (this.BindingContext as ViewModels.ServiceRequestDetailViewModel).DummyStart = true;
            }

        }

        protected override void OnAppearing()
        {
            // RunService runs on every appearance, including returning to this page.
            base.OnAppearing();
            (this.BindingContext as ViewModels.ServiceRequestDetailViewModel).RunService();
        }

    }
}
