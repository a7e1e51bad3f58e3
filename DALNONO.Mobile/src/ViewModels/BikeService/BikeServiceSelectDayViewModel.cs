/*
 * Lets the user pick a day from the available bike service slots and book it. On construction it
 * posts `LoadData` to the main thread. `LoadData` fetches the slots, keeps those after the current
 * time, and turns them into styled `SpecialDate` entries and date strings for the calendar. It
 * also sets `EarliestAvailableDate` to the first one, or alerts when there are none. `BookService`
 * matches `SelectedDate` against the loaded slots, confirms with the user and books through
 * `BikeService`. On success it publishes "BikeServiceBookingUpdated" so the status page reloads,
 * then pops this page.
 */
using Acr.UserDialogs;
using DALNONO.Mobile;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using XamForms.Controls;
using TinyPubSubLib;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;

namespace ViewModels.BikeService
{
    public class BikeServiceSelectDayViewModel : ViewModelBase
    {
        private readonly DALNONO.Mobile.Core.Services.BikeService _bikeService;
		
		private IEnumerable<ServiceSlot> _serviceSlots;
		public IEnumerable<ServiceSlot> ServiceSlots
		{ 
			get { return _serviceSlots; }
			set
			{
				if (Equals(ServiceSlots, value))
				{
					return;
				}
				_serviceSlots = value;
				NotifyPropertyChanged();
			}
		}

		private List<SpecialDate> _specialDates;
		public List<SpecialDate> SpecialDates
		{ 
			get { return _specialDates; }
			set
			{
				if (Equals(SpecialDates, value))
				{
					return;
				}
				_specialDates = value;
				NotifyPropertyChanged();
			}
		}

		private List<string> _availableDates;
		public List<string> AvailableDates
		{ 
			get { return _availableDates; }
			set
			{
				if (Equals(AvailableDates, value))
				{
					return;
				}
				_availableDates = value;
				NotifyPropertyChanged();
			}
		}

		private DateTime _earliestAvailableDate;
		public DateTime EarliestAvailableDate
		{ 
			get { return _earliestAvailableDate; }
			set
			{
				if (Equals(_earliestAvailableDate, value))
				{
					return;
				}
				_earliestAvailableDate = value;
				NotifyPropertyChanged();
			}
		}

		private DateTime _selectedDate;
		public DateTime SelectedDate
		{ 
			get { return _selectedDate; }
			set
			{
				if (Equals(_selectedDate, value))
				{
					return;
				}
				_selectedDate = value;
				NotifyPropertyChanged();
			}
		}
	
		public BikeServiceSelectDayViewModel(DALNONO.Mobile.Core.Services.BikeService bikeService)
        {
            _bikeService = bikeService;

			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
			{
				await LoadData();
			});
		}

		private async Task LoadData()
		{
			// Set to the current time before fetching, so the calendar has a lower bound even if
			// the fetch fails or returns nothing.
			this.EarliestAvailableDate = DateTime.Now;
            using (ViewModelBase.Busy("Fetching available dates"))
            {
                try
				{
				    // `ToList` materialises the slots once, so later queries don't re-run the
				    // service call.
				    this.ServiceSlots = (await _bikeService.GetAvailableServiceSlotsAsync()).ToList();
                }
                catch (WebException e)
                {
					// A network error is shown to the user. Either handled error leaves
					// `ServiceSlots` as it was, which is null on the first load, so the check
					// below stops the method.
					await ExceptionHelper.HandleAsync(e, "Could not fetch available slots, please check internet connectivity");
                }
                catch (Exception e)
                {
                    ExceptionHelper.HandleSilent(e, "Something went wrong, we will look in to this as soon as possible");
                }
            }

			if (this.ServiceSlots == null)
				return;

			// Only slots strictly later than now are kept. A slot at 09:00 today is dropped once
			// the clock passes 09:00.
			var dates = this.ServiceSlots
				.Where(s => s.Date > DateTime.Now)
				.Select(s => new SpecialDate(s.Date)
					{
						BackgroundColor = Color.FromHex("#669999"), 
						Selectable = true,
						BorderColor = Color.White,
						BorderWidth = 1
					});

			if (dates == null)
				return;

			this.SpecialDates = dates.ToList();
            // Uses `DateTime.ToString()`, so the format of these strings follows the current
            // culture.
            this.AvailableDates = this.SpecialDates.Select(e => e.Date.ToString()).ToList();

            UserDialogs.Instance.HideLoading();
			// `Min` is only reached when at least one date exists. It would throw on an empty
			// list.
			if (this.SpecialDates.Any())
			{
				this.EarliestAvailableDate =
					this.SpecialDates.Min(e => e.Date);
			}
			else
			{
				await UserDialogs.Instance.AlertAsync("No service slots are available at the moment", "We are sorry");
			}
		}
		
		/// <summary>
		/// Each read of this property builds a new `Command`.
		/// </summary>
		public ICommand BookService
		{
			get
			{
				return new Command(async () => 
				{
					// An untouched `SelectedDate` is `DateTime.MinValue`, which is always earlier
					// than now, so this check also catches "nothing picked".
					if (SelectedDate < DateTime.Now)
					{
						await UserDialogs.Instance.AlertAsync("You have to select a date in the calendar above", "No date selected");
						return;
					}

					// Exact `DateTime` equality: the selected value must match a slot's date
					// including its time part. If nothing matches, the command ends silently.
					var slot = this.ServiceSlots.FirstOrDefault(e => e.Date == SelectedDate);
					if (slot != null)
					{
						var confirmBooking = await UserDialogs.Instance.ConfirmAsync("You are now booking base service for 99 SEK", "Are you sure?", "Confirm", "Cancel");
						if (!confirmBooking)
							return;

						try
						{
							// The booking uses the slot id together with the name, phone and email
							// from `Settings`.
							var bookResult = await _bikeService.BookSlotAsync(slot.Id, Settings.FullName, Settings.Phone, Settings.Email, "Calvalin", "", "", SelectedDate);
							// Only the status "success" gives feedback. Any other status ends the
							// command with no message.
							if (bookResult.Status == "success")
							{
								// Builds year-month-day with a zero-padded month and day, e.g.
								// month 3 and day 7 give "03" and "07".
								var date = String.Format("{0}-{1}-{2}", this.SelectedDate.Year,
									this.SelectedDate.Month.ToString().PadLeft(2, '0'),
									this.SelectedDate.Day.ToString().PadLeft(2, '0'));
								await UserDialogs.Instance.AlertAsync("You have booked a service for " + date, "Success");
								// `BikeServiceStatusViewModel` subscribes to this message and
								// reloads its booking state.
								TinyPubSub.Publish("BikeServiceBookingUpdated");
								try
								{
									await this.Navigation.PopAsync();
								}
								catch (Exception exception)
								{
									// A navigation failure is logged silently, so the success
									// alert already shown still stands.
									ExceptionHelper.HandleSilent(exception, "PopAsync failed");
								}
							}
						}
						catch (Exception)
						{
							await UserDialogs.Instance.AlertAsync("The selected slot seems to be recently booked and not available anymore.", "Sorry");
						}
					}
				});
			}
		}
	}
}
