/*
 * A map page that binds its view model, gives it the page's navigation, fades out and hides the
 * menu, and starts an endless marker pulse after half a second.
 */
using System;
using System.Threading.Tasks;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels.Map;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Map
{
    [Module("calvalin-kista-map")]
    [Module("ericsson-kista-map")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentPage
    {
        public MapView(MapViewModel vm)
        {
            InitializeComponent();
            vm.Navigation = Navigation;
            BindingContext = vm;
            StartMarkerAnimation();

            // The continuation runs only once the 250 ms fade has finished, and marshals its UI
            // changes to the main thread.
            MenuGrid.FadeTo(0, 250).ContinueWith(arg => Device.BeginInvokeOnMainThread(() =>
            {
                vm.IsMenuVisible = false;
                // Restoring opacity after hiding means the menu appears fully opaque when next
                // shown.
                MenuGrid.Opacity = 1;
            }));
        }

        private async void StartMarkerAnimation()
        {
            await Task.Delay(500);
            PulseMarkerContainer();
        }

        private async void PulseMarkerContainer()
        {
            // No exit: each 3 s cycle dims to 0.6 over 1 s, restores over 1 s, then pauses 1 s.
            while (true)
            {
                await mapMarkerContainer.FadeTo(0.6d, 1000);
                await mapMarkerContainer.FadeTo(1, 1000);
                await Task.Delay(1000);
            }
        }
    }
}
