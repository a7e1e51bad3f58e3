using System;
using System.Threading.Tasks;
using DALNONO.Mobile.Controls;
using DALNONO.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Map
{
    [Module("ericsson-kista-map")]
    public partial class MapView : ContentPage
    {
        /// <summary>
        /// Async void: runs until the page dies, and callers cannot await it or catch its
        /// exceptions.
        /// </summary>
        private async void PulseMarkerContainer()
        {
            while (true)
            {
                // One cycle is 3 seconds: 1s fade to 0.6, 1s back to 1, 1s hold.
                await mapMarkerContainer.FadeTo(0.6d, 1000);
                await mapMarkerContainer.FadeTo(1, 1000);
                await Task.Delay(1000);
            }
        }
    }
}
