using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Views.Base;
using DALNONO.Mobile.Views.Home;
using Stormlion.PhotoBrowser;
using TinyXamarinFirebase.Forms.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Contact
{
	using Contact = DALNONO.Mobile.Core.MobDTO.Contact;

	[Module("contacts")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactView : ContentPage
	{
		public ContactView ()
		{
			InitializeComponent();
            // The loading overlay is shown here and never hidden in this class, so something else
            // must dismiss it.
            UserDialogs.Instance.ShowLoading();

        }

	    ContactViewModel viewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The view model comes from whatever BindingContext was assigned; without one the page
            // stays idle.
            viewModel = BindingContext as ContactViewModel;
            if (viewModel == null) return;
            await viewModel.InitialiseAsync();      
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            // Throws a NullReferenceException if OnAppearing found no view model.
            await viewModel.DestroyAsync();


           base.OnDisappearing();
        }

        async void faq_Tapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;
                ((ListView)sender).SelectedItem = null;
            Contact contact = e.Item as Contact;
            await Navigation.PushAsync(new IndividualContact(), false);
            // The short delay gives the pushed page time to subscribe before the contact is sent.
            await Task.Delay(250);
            MessagingCenter.Send<object, Contact>(this, "IndividualContact", contact);
        }

        async void Address_Tapped(object sender, EventArgs args)
        {
            // Uses the page's view model coordinates, not those of a tapped contact.
            await Launcher.OpenAsync(new Uri($"geo:0?q={viewModel.Latitude},{viewModel.Longitude}"));
        }


       
    }
}
