/*
 * Shows a list page whose rows, when tapped, open their Url with their Name through UriHelper on
 * the main thread and then clear the selection. When the binding context is a
 * WeeksRestaurantsMenuModel, the title comes from WeekDay and either the list or an empty-state
 * view is shown.
 */
using System;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.FoodByObterex;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using FFImageLoading.Transformations;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Views.FoodByObterex
{
    public partial class FoodByObterexListView : ContentPage, IHasNavigation
    {
        public FoodByObterexListView()
        {
            InitializeComponent();

            mainListViewTest.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem below raises ItemSelected again with null, and this return
                // ignores that second call.
                if (e.SelectedItem == null)
                    return;

                var lunchEntity = (e.SelectedItem) as LunchEntity;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await UriHelper.OpenUrl(this, lunchEntity.Url, lunchEntity.Name, true);
                });


                ((ListView)sender).SelectedItem = null;

            };
        }

        protected override void OnBindingContextChanged()
        {
            SetupCell();

            base.OnBindingContextChanged();
        }

        public void SetupCell()
        {
            // Any other binding context type leaves the title and visibility unchanged.
            if (BindingContext is WeeksRestaurantsMenuModel menuSource)
            {
                Title = menuSource.WeekDay;
                // Only null counts as empty, so an empty non-null collection still shows the list.
                if (menuSource.Restaurants == null)
                {
                    mainListViewTest.IsVisible = false;
                    emptyState.IsVisible = true;
                }
                else
                {
                    mainListViewTest.IsVisible = true;
                    emptyState.IsVisible = false;
                }
            }
        }
    }
}
