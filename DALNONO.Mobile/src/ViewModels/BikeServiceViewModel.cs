/*
 * Backs the bike service start page. On its first appearance it loads a description text from
 * `TextService` into `Information` for binding. Its `Book` command opens the bike service status
 * page. Load failures go to `ExceptionHelper`, and `Information` keeps its previous value, which
 * is null if nothing has loaded yet.
 */
using System.Windows.Input;
using DALNONO.Mobile;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Core.Services;
using Xamarin.Forms;
using ViewModels.BikeService;
using System;
using System.Threading.Tasks;

namespace ViewModels
{
    public class BikeServiceViewModel : ViewModelBase
    {
        private TextService _textService;
		
		private string _information;
		public string Information
		{ 
			get { return _information; }
			set
			{
				if (string.Equals(_information, value, StringComparison.Ordinal))
				{
					return;
				}
				_information = value;
				NotifyPropertyChanged();
			}
		}

        public BikeServiceViewModel(TextService textService)
		{
			_textService = textService;
		}
        
        /// <summary>
        /// The text loads only on the first appearance, not on every `Appearing`. The load is
        /// posted to the main thread after the base handler runs.
        /// </summary>
        public override void FirstAppear()
		{
			base.FirstAppear();
			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
			{
				await this.LoadDataAsync();
			});
		}

		public async Task LoadDataAsync()
		{
			try
			{
				// The key is passed together with a built-in default description.
				Information = await _textService.GetStringAsync("BikeService_Description", DefaultData.DefaultTexts.BikeService_Description);
            }
            catch (System.Exception exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Error loading text data - BikeServiceViewModel");
            }
		}

        /// <summary>
        /// Each read builds a new `Command` that resolves the status view and pushes it onto the
        /// navigation stack.
        /// </summary>
        public ICommand Book
        {
            get 
            {
                return new Command(async () =>
                {
					var view = Resolver.Resolve<Views.BikeService.BikeServiceStatusView>();
					await this.Navigation.PushAsync(view);
				});
            }
        }
    }
}
