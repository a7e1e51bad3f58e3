/*
 * Drives the bike service status page. It chooses which of four parts to show: the booking button,
 * the cancel option, a link to settings and the bike image. The choice depends on whether contact
 * details are set and on whether `BikeService` reports a booked service. `LoadData` runs on every
 * `Appearing` and whenever "BikeServiceBookingUpdated" is published, which the select-day page
 * does after booking and `CancelService` does after a cancel attempt. The commands push the
 * select-day, settings and information pages through `Resolver`.
 */
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DALNONO.Mobile.Views;
using DALNONO.Mobile.Views.Settings;
using DALNONO.Mobile;
using TinyPubSubLib;

namespace ViewModels.BikeService
{
    public class BikeServiceStatusViewModel : ViewModelBase
    {
        private DALNONO.Mobile.Core.Services.BikeService _bikeService;
        private TextService _textService;
        
		private DateTime _bookedDate;
		public DateTime BookedDate
		{ 
			get { return _bookedDate; }
			set
			{
				if (Equals(BookedDate, value))
				{
					return;
				}
				_bookedDate = value;
				NotifyPropertyChanged();
			}
		}
		
		private bool _bookingVisible;
		public bool BookingVisible
		{ 
			get { return _bookingVisible; }
			set
			{
				if (_bookingVisible == value)
				{
					return;
				}
				_bookingVisible = value;
				NotifyPropertyChanged();
			}
		}
		
		private bool _bookingAvailable;
		public bool BookingAvailable
		{ 
			get { return _bookingAvailable; }
			set
			{
				if (_bookingAvailable == value)
				{
					return;
				}
				_bookingAvailable = value;
				NotifyPropertyChanged();
			}
		}
		
		private bool _settingsLinkVisible;
		public bool SettingsLinkVisible
		{ 
			get { return _settingsLinkVisible; }
			set
			{
				if (_settingsLinkVisible == value)
				{
					return;
				}
				_settingsLinkVisible = value;
				NotifyPropertyChanged();
			}
		}
		
		private bool _cancelVisible;
		public bool CancelVisible
		{ 
			get { return _cancelVisible; }
			set
			{
				if (_cancelVisible == value)
				{
					return;
				}
				_cancelVisible = value;
				NotifyPropertyChanged();
			}
		}
		
		private bool _bikeImageVisible;
		public bool BikeImageVisible
		{ 
			get { return _bikeImageVisible; }
			set
			{
				if (_bikeImageVisible == value)
				{
					return;
				}
				_bikeImageVisible = value;
				NotifyPropertyChanged();
			}
		}
		
		private string _bikeServiceShortDescription;
		public string BikeServiceShortDescription
		{ 
			get { return _bikeServiceShortDescription; }
			set
			{
				if (string.Equals(_bikeServiceShortDescription, value, StringComparison.Ordinal))
				{
					return;
				}
				_bikeServiceShortDescription = value;
				NotifyPropertyChanged();
			}
		}
		
		private BookedServiceInfo _ticket;
		public BookedServiceInfo Ticket
		{ 
			get { return _ticket; }
			set
			{
				if (Equals(_ticket, value))
				{
					return;
				}
				_ticket = value;
				NotifyPropertyChanged();
			}
		}
		
		/// <summary>
		/// Sets only visibility defaults. `_bikeService` and `_textService` stay unset, and no
		/// subscription is made.
		/// </summary>
		public BikeServiceStatusViewModel()
		{
			this.BookingVisible = false;
			this.BookingAvailable = true;
			this.BikeImageVisible = true;
		}

        public BikeServiceStatusViewModel(DALNONO.Mobile.Core.Services.BikeService bikeService, TextService textService)
        {
			this.BookingVisible = false;
			this.CancelVisible = false;
			this.BookingAvailable = true;
			this.BikeImageVisible = false;

			_bikeService = bikeService;
            _textService = textService;
			
			// Subscribes with this instance as owner, so any publish of the message, from this
			// page or another, reloads the state.
			TinyPubSub.Subscribe(this, "BikeServiceBookingUpdated", async () => 
			{ 
				await LoadData();
			});
		}
		
		public override void Appearing()
		{
			// Reloads each time the page appears, posted to the main thread after the base handler
			// runs.
			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => 
            {
                await LoadData(); 
            });
			base.Appearing();
		}

        public async Task LoadData()
        {
            using (ViewModelBase.Busy("Checking status of booking"))
            {
                try
                {
                    // If fetching the description fails, the error is handled and the status check
                    // below still runs.
                    this.BikeServiceShortDescription = await _textService.GetStringAsync("BikeService_ShortDescription", DefaultData.DefaultTexts.BikeService_ShortDescription);
                }
                catch (System.Exception exception)
                {
                    await ExceptionHelper.HandleAsync(exception, "Error loading text data - BikeServiceStatusViewModel");
                }

                // Missing contact details take priority. Only the settings link and image are
                // shown, and the early return leaves the using block, so the `HideLoading` call
                // below is skipped.
                if (!Settings.HasNamePhoneAndEmail && this.BookingAvailable)
                {
                    this.BookingVisible = false;
					this.CancelVisible = false;
                    this.SettingsLinkVisible = true;
					this.BikeImageVisible = true;
                    return;
                }

				// Read synchronously: the service returns the currently booked service, or null
				// when there is none.
				var bookedService = _bikeService.GetBookedService();
				if (bookedService == null)
				{
					// `BookingVisible` copies `BookingAvailable` before it is reset to true. With
					// the constructor default of true, the button is shown.
					this.BookingVisible = this.BookingAvailable;
					this.CancelVisible = false;
					this.BookingAvailable = true;
					this.SettingsLinkVisible = false;
					this.BikeImageVisible = true;
				}
				else
                {
					// With a booking, its date is shown and only the cancel option is offered.
					this.BookedDate = bookedService.Date;
					this.BookingVisible = false;
					this.CancelVisible = true;
					this.SettingsLinkVisible = false;
					this.BikeImageVisible = false;
                }

				UserDialogs.Instance.HideLoading();

			}
		}
		
		public ICommand BookService
		{
			get
			{
				return new Command(async () => 
				{
					var view = Resolver.Resolve<Views.BikeService.BikeServiceSelectDayView>();
					await this.Navigation.PushAsync(view);
				});
			}
		}
		
		public ICommand CancelService
		{
			get
			{
				return new Command(async () =>
				{
					var cancel = await UserDialogs.Instance.ConfirmAsync("Do you want to cancel the reservation?", "Are you sure?", "Yes", "No");
					if (cancel)
					{
						var bookedService = _bikeService.GetBookedService();
						if (bookedService != null)
						{
							try
							{
								var result = await this._bikeService.CancelBookingAsync(bookedService.BookingId);
								// Only `ToLateToCancel` gets its own alert. Other results are not
								// reported.
								if (result == CancelSlotBookingResult.ToLateToCancel)
									UserDialogs.Instance.Alert("It's to late to cancel the reservation");
							}
							catch (System.Exception exception)
							{
								await ExceptionHelper.HandleAsync(exception, "Error cancelling the booking - BikeServiceStatusViewModel");
							}
						}
						
						// Published even when nothing was booked or the cancel threw, so the page
						// always reloads its state after a confirmed cancel.
						TinyPubSub.Publish("BikeServiceBookingUpdated");
					}
				});
			}
		}
		
		public ICommand OpenSettings
		{
			get
			{ 
				return new Command(async () => 
				{
					var view = Resolver.Resolve<SettingsView>();
					await this.Navigation.PushAsync(view);
				});
			}
		}
		
		public ICommand OpenBikeServiceInformation
		{
			get
			{
				return new Command(async () => 
				{
					var view = Resolver.Resolve<Views.BikeService.BikeServiceInformationView>();
					await this.Navigation.PushAsync(view);
				});
			}
		}
	}
}
