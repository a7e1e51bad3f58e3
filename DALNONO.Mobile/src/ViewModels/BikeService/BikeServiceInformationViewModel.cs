/*
 * Loads a text entry for the bike service information page and shows it as an HTML page in a web
 * view. The constructor posts the load to the main thread. The load runs under a busy indicator,
 * wraps the fetched text with a viewport meta tag and assigns the result to `Source`, which raises
 * a property change for the bound view. Any failure goes to `ExceptionHelper` and leaves `Source`
 * unchanged.
 */
using System.Threading.Tasks;
using DALNONO.Mobile;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;
using FormsPage = Xamarin.Forms.Page;

namespace ViewModels.BikeService
{
    public class BikeServiceInformationViewModel : ViewModelBase
    {
        private TextService _textService;
		
		private HtmlWebViewSource _source;
		public HtmlWebViewSource Source
		{ 
			get { return _source; }
			set
			{
				if (Equals(_source, value))
				{
					return;
				}
				_source = value;
				NotifyPropertyChanged();
			}
		}

		public BikeServiceInformationViewModel(TextService textService)
		{
			// The load is posted to the main thread, not run inline, so it starts after this call
			// is queued and uses `_textService` when it runs.
			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => 
			{
				await LoadDataAsync();
			});
			
			_textService = textService;
		}

        public async Task LoadDataAsync()
        {
            try
            {
                using (ViewModelBase.Busy("Loading..."))
                {
	                // A built-in default text is passed along with the key.
	                var html = await _textService.GetStringAsync("BikeService_Information", DefaultData.DefaultTexts.BikeService_Information);
                    // The viewport meta tag is put before the fetched HTML so the page lays out at
                    // the device width with no initial zoom.
                    Source = new HtmlWebViewSource() { Html = "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">" + html};
                }
            }
            catch (System.Exception exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Error loading data in BikeServiceInformationViewModel");
            }
        }
	}
}
