/*
 * Loads the text stored under "Parking_Information" from the text service. It exposes that text as
 * an HTML web view source, prefixed with a viewport meta tag that sets the width to the device
 * width. Loading starts from the constructor on the main thread.
 */
using System;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Services;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Parking
{
    public class ParkingInformationViewModel : ViewModelBase
    {
        private TextService _textService;
        private HtmlWebViewSource source;

        public HtmlWebViewSource Source
        {
            get => source; 
            set
            {
                if (Equals(source, value)) return;
                
                source = value;
                TriggerChanged(nameof(Source));
            }
        }

        public ParkingInformationViewModel(TextService textService) : base()
        {
            _textService = textService;

            // The load is not awaited, so the constructor returns first and Source stays null
            // until the text arrives.
            Device.BeginInvokeOnMainThread(async () => { await LoadDataAsync(); });
        }

        public async Task LoadDataAsync()
        {
            try
            {
                // The using block disposes the Busy scope even when the fetch throws.
                using (Busy("Loading..."))
                {
                    var text = await _textService.GetStringAsync("Parking_Information");
                    Source = new HtmlWebViewSource
                        {Html = "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">" + text};
                }
            }
            catch (Exception e)
            {
                // Failures are reported, and Source keeps its previous value.
                await ExceptionHelper.HandleAsync(e, "Error loading data in ParkingInformationViewModel");
            }
        }
    }
}
