/*
 * Shows a recipients list bound to a RecipientsViewModel, scrolls the collection view back to its
 * first item whenever the view model raises ScrollToFirstIndex, and opens a user profile page for
 * a tapped item.
 */
using System;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecipientsListView : ContentPage
    {
        readonly RecipientsViewModel ViewModel = new RecipientsViewModel();
        ICacheStorageHelper cacheStorageHelper;

        public RecipientsListView(ICacheStorageHelper cacheStorageHelper)
        {
            InitializeComponent();

            this.cacheStorageHelper = cacheStorageHelper;

            BindingContext = ViewModel;

            // A group index of -1 means the list is treated as ungrouped, so item 0 is scrolled to
            // the top.
            ViewModel.ScrollToFirstIndex += delegate
            {
                peopleCollectionView.ScrollTo(0, -1, ScrollToPosition.Start);
            };
        }

        protected override void OnAppearing()
        {
            // The cast relies on the constructor having set BindingContext to the view model.
            base.OnAppearing();
            ((ViewModelBase)BindingContext).Appearing();
        }

        public void SetUpdateId(string id)
        {
            ViewModel.SelectedUpdateId = id;
            // Calling OnAppearing here applies the new update id at once, without waiting for the
            // page lifecycle.
            ViewModel.OnAppearing();
        }

        async void Handle_Tapped(object sender, System.EventArgs e)
        {
            // Other event argument types are ignored, because only TappedEventArgs carries the
            // gesture parameter used as the user id.
            if (e is TappedEventArgs tappedEvent)
            {
                var profileView = Resolver.Resolve<UserProfileView>();
                profileView.SetUserId(tappedEvent.Parameter.ToString());
                await Navigation.PushAsync(profileView);
            }
        }
    }
}
