/*
 * Shows the week's lunch menus as top tabs, one per weekday. Menus are fetched from the lunch
 * service on a background task. The display language is chosen from saved settings, the device
 * language, the user's country or the menus themselves, and each menu item is set to that language
 * and split at its first newline. The results are grouped by weekday on the main thread into
 * WeeksRestaurantsMenus, which becomes the tab ItemsSource, and today's tab is selected. Changing
 * ActiveLanguage, on first appearance or from the toolbar language sheet, starts a new load, while
 * later appearances reload only when the weekday has changed.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.ViewModels.FoodByObterex;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.FoodByObterex
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

	[Module("kista-foodbycoor")]
	public partial class FoodWeeklyByObterexView : Naxam.Controls.Forms.TopTabbedPage
	{
		private readonly FoodByObterexService _foodByObterexService;
		private ObservableCollection<LunchEntity> _restaurants;
		private ObservableCollection<WeeksRestaurantsMenuModel> _weeksRestaurantsMenus;
		private DateTime _date;
		private string[] _activeLanguages;
		private bool _hasAppeared;
		private StateStore.Actions _actions;
		/// <summary>
		/// True when a menu language is saved in settings or the user picks one from the toolbar
		/// sheet; while it is set, LoadDataAsync keeps ActiveLanguage instead of choosing one.
		/// </summary>
		private bool _isLanguageManualySelected;
		public ObservableCollection<LunchEntity> Restaurants
		{
			get => this._restaurants;
			private set
			{
				if (object.Equals(this.Restaurants, value))
					return;
				this._restaurants = value;
				this.OnPropertyChanged("Restaurants");
			}
		}
		public ObservableCollection<WeeksRestaurantsMenuModel> WeeksRestaurantsMenus
		{
			get => this._weeksRestaurantsMenus;
			set
			{
				if (object.Equals(this.WeeksRestaurantsMenus, value))
					return;
				this._weeksRestaurantsMenus = value;
				this.OnPropertyChanged("WeeksRestaurantsMenus");
			}
		}

		public DateTime Date
		{
			get => this._date;
			set
			{
				if (DateTime.Equals(this._date, value))
					return;
				this._date = value;

				OnPropertyChanged("Date");
			}
		}

		public string[] ActiveLanguages
		{
			get => this._activeLanguages;
			set
			{
				if (object.Equals(this.ActiveLanguages, value))
					return;
				this._activeLanguages = value;
				this.OnPropertyChanged("ActiveLanguages");
			}
		}

		private bool hasAppeared
		{
			get => this._hasAppeared;
			set
			{
				if (this._hasAppeared == value)
					return;
				this._hasAppeared = value;
				this.OnPropertyChanged("hasAppeared");
			}
		}
		private string _activeLanguage;
		/// <summary>
		/// Loading dialog created in OnAppearing and hidden by LoadDataAsync on an empty result,
		/// after the tabs are rebuilt, or on an exception.
		/// </summary>
		private Acr.UserDialogs.IProgressDialog progressDialog;
		private Page Page;
		/// <summary>
		/// Weekday number (DayOfWeek cast to int, Sunday = 0) of the last finished load;
		/// OnAppearing compares it with today to decide whether to reload.
		/// </summary>
		int lastDayShown;
		private StateStore.Actions actions
		{
			get => this._actions;
			set
			{
				if (object.Equals(this.actions, value))
					return;
				this._actions = value;
				this.OnPropertyChanged("actions");
			}
		}
		public string ActiveLanguage
		{
			get => this._activeLanguage;
			// A new non-null value starts LoadDataAsync on a background task; null or unchanged
			// values are ignored, so assigning the same language again does not reload.
			set
			{
				if (_activeLanguage!=value && value!=null)
				{
					this._activeLanguage = value;
					this.OnPropertyChanged("ActiveLanguage");
					Task.Run(async () => await LoadDataAsync());
				}			
			}
		}

		public bool IsLanguageManualySelected
		{
			get => this._isLanguageManualySelected;
			set
			{
				if (this._isLanguageManualySelected == value)
					return;
				this._isLanguageManualySelected = value;
				this.OnPropertyChanged("IsLanguageManualySelected");
			}
		}

		public FoodWeeklyByObterexView() : this(Resolver.Resolve<FoodWeeklyByObterexViewModel>(), Resolver.Resolve<StateStore.Store>(), Resolver.Resolve<FoodByObterexService>())
		{
		}
		public FoodWeeklyByObterexView(FoodWeeklyByObterexViewModel vm, StateStore.Store store, FoodByObterexService foodByObterexService)
		{
			this.Children.Add(Page = new ContentPage { Title = "" });
			InitializeComponent();
			BindingContext= vm;
			vm.Navigation = Navigation;
			this._foodByObterexService = foodByObterexService;

			actions = Resolver.Resolve<StateStore.Actions>();


			this.BarBackgroundColor = Color.White;
			if (Device.RuntimePlatform == Device.iOS)
			{
				this.BarTextColor = Color.Black;
			}
			// The toolbar item lists ActiveLanguages in an action sheet. A chosen language is
			// saved to settings, marked as manual and assigned to ActiveLanguage, which starts the
			// reload. Cancel or dismissal changes nothing.
			this.ToolbarItems.Add(new ToolbarItem("Search", "menu_horizontal.png", async () =>
			{
				var result = await this.DisplayActionSheet("Language", "Cancel", null, ActiveLanguages?.ToArray() ?? new string[0]);
				if (result == null || result == "Cancel")
					return;
				Settings.LunchMenuLanguage = result;
				IsLanguageManualySelected = true;
				ActiveLanguage = result;
			}));
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			TrackingHelper.TrackViewEvent(GetType().Name);
			Date = DateTime.Now.Date;
			int now = (int)DateTime.Now.DayOfWeek;
			// Later appearances reload only when today's weekday differs from the last load, for
			// example when the page is shown again on a new day.
			if (lastDayShown!= now && hasAppeared)
            {
				progressDialog = Acr.UserDialogs.UserDialogs.Instance.Loading();
				Task.Run(async () => await LoadDataAsync());
			}

			// First appearance: the manual flag is set if a menu language is saved, and
			// ActiveLanguage takes that saved value or the name of the lunch language setting; the
			// setter starts the first load.
			if (!hasAppeared)
			{
				hasAppeared = true;
				IsLanguageManualySelected = !string.IsNullOrEmpty(Settings.LunchMenuLanguage);
				ActiveLanguage = string.IsNullOrEmpty(Settings.LunchMenuLanguage) ? LanguageTransform.GetName(Settings.LunchLanguage) : Settings.LunchMenuLanguage;
				progressDialog = Acr.UserDialogs.UserDialogs.Instance.Loading();
				
			}
		}

		/// <summary>
		/// Fetches menus for the current portal, picks a language, prepares the items and rebuilds
		/// the weekday tabs. It runs off the main thread, so the tab rebuild and the empty-result
		/// alert are posted to the main thread.
		/// </summary>
		public async Task LoadDataAsync()
		{
			try
			{
				var resturants = await _foodByObterexService.GetLunchMenusAsync(Settings.CurrentPortalName.ToLower(), true);

				// With no menus, the dialog is hidden, the user is alerted, and the existing tabs
				// stay in place.
				if (resturants == null || !resturants.Any())
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						progressDialog.Hide();
						Acr.UserDialogs.UserDialogs.Instance.Alert("No lunch menu found, please try again later", "My Workplace");
					});
					return;
				}

				// Flattens every menu item that has a Languages collection, across all
				// restaurants, into one code/value pair per language.
				var menuLanguages = resturants
					.SelectMany(restaurant => restaurant.Menu.Where(m => m.Languages != null), (restaurant, menuItem) => new { restaurant, menuItem })
					.SelectMany(a => a.menuItem.Languages, (a, language) => new { Code = language.Key, Value = language.Value }).ToList();

				// Distinct language codes found in the menus; these drive the automatic choice
				// below and the options in the language sheet.
				IEnumerable<string> languagesInMenus = menuLanguages.Select(lng => lng?.Code ?? "N/A").ToList().Distinct();

				// Automatic choice, in order: the device language, the language for the user's
				// country, the lunch language setting, and otherwise the first code found. Each
				// assignment goes through the setter, so a changed value also queues another
				// LoadDataAsync.
				if (!IsLanguageManualySelected)
				{
					if (languagesInMenus.Contains(Settings.DeviceLanguage.ToLower()))
					{
						ActiveLanguage = LanguageTransform.GetName(Settings.DeviceLanguage.ToLower());
					}
					else if (actions.GetUserCountry() != null && languagesInMenus.Contains(LanguageTransform.GetCuntrytoLanguage(actions.GetUserCountry())))
					{
						ActiveLanguage = LanguageTransform.GetCuntrytoLanguage(actions.GetUserCountry());
					}
					else if (languagesInMenus.Contains(Settings.LunchLanguage.ToLower()))
					{
						ActiveLanguage = LanguageTransform.GetName(Settings.LunchLanguage.ToLower());
					}
					else
					{
						// First() needs at least one code; with no item carrying Languages it
						// throws, and the catch below handles it.
						ActiveLanguage = LanguageTransform.GetName(languagesInMenus.First());
					}
				}
				
				foreach (var r in resturants)
				{
					foreach (var item in r.Menu)
					{
						item.SetActiveLanguage(ActiveLanguage);
						// HasMultipleItems is set on every item of a restaurant that lists more
						// than one item.
						if (r.Menu.Count > 1)
							item.HasMultipleItems = true;
						//split const menu item
						int splitIndex = item.Food.IndexOf("\n");
						// Example: Food "Pasta\r\nSoup" has its newline at index 6, giving Food
						// "Pasta" and FoodSecond "Soup" after the CR/LF are trimmed.
						if (splitIndex >= 0)
						{
							item.FoodSecond = item.Food.Substring(splitIndex + 1).Trim('\n', '\r');
							item.Food = item.Food.Substring(0, splitIndex).Trim('\n', '\r');
						}
					}
				}


				Device.BeginInvokeOnMainThread(() =>
				{
					// The language list is filled only once, so later loads keep the first set of
					// sheet options.
					if (ActiveLanguages == null || !ActiveLanguages.Any())
					{
						ActiveLanguages = languagesInMenus.ToArray();
					}
					CurrentPage = null;
					Restaurants = new ObservableCollection<LunchEntity>(resturants);
					WeeksRestaurantsMenus = new ObservableCollection<WeeksRestaurantsMenuModel>( );
					// Five entries, Monday to Friday, labelled in Swedish when ActiveLanguage is
					// "Swedish" and in English otherwise.
					WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = GetLunchByDay(Restaurants, 1), WeekDay = ActiveLanguage.Equals("Swedish") ? "Måndag":"Monday" });
					WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = GetLunchByDay(Restaurants, 2), WeekDay = ActiveLanguage.Equals("Swedish") ? "Tisdag" : "Tuesday" });
					WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = GetLunchByDay(Restaurants, 3), WeekDay = ActiveLanguage.Equals("Swedish") ? "Onsdag" : "Wednesday" });
					WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = GetLunchByDay(Restaurants, 4), WeekDay = ActiveLanguage.Equals("Swedish") ? "Torsdag" : "Thursday" });
					WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = GetLunchByDay(Restaurants, 5), WeekDay = ActiveLanguage.Equals("Swedish") ? "Fredag" : "Friday" });
					int now = (int)DateTime.Now.DayOfWeek;
					lastDayShown = now;
					// On weekends two empty entries are added, so Saturday and Sunday each have a
					// tab to select.
					if (now == (int)DayOfWeek.Saturday || now == (int)DayOfWeek.Sunday)
					{
						WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = null, WeekDay = ActiveLanguage.Equals("Swedish") ? "Lördag" : "Saturday" });
						WeeksRestaurantsMenus.Add(new WeeksRestaurantsMenuModel { Restaurants = null, WeekDay = ActiveLanguage.Equals("Swedish") ? "Söndag" : "Sunday" });
					}

					ItemsSource = WeeksRestaurantsMenus;
					// Today's index is DayOfWeek minus one, clamped to 0 and reset to 0 if past
					// the last child: Monday 1 gives 0, Friday 5 gives 4, Saturday 6 gives 5.
					// Sunday (0) instead takes Children[6], the seventh tab, which exists only on
					// weekends.
					int todayIndex = Math.Max(now - 1, 0) >= Children.Count ? 0: Math.Max(now - 1, 0);
					Page todayPage = now == (int)DayOfWeek.Sunday ? Children[6] : Children[todayIndex];
				
					//weird ios bug
					if (todayIndex == 0 && Device.RuntimePlatform == Device.iOS)
					{
						CurrentPage = Children[4];
					}
					CurrentPage = todayPage;
					progressDialog.Hide();
				});
				
			}
			catch (Exception exception)
			{
				// Errors from the fetch or the processing hide the dialog and go to the shared
				// exception handler.
				progressDialog.Hide();
				await ExceptionHelper.HandleAsync(exception, "Error loading data in FoodByObterexViewModel");
			}
		}

		/// <summary>
		/// Builds one day's list with a new LunchEntity per restaurant in Restaurants, holding
		/// items whose DayNumber matches the weekday or is 0, so items with 0 appear on every day.
		/// The items are the same FoodItem objects, so their Food/FoodSecond edits are shared
		/// across days.
		/// </summary>
		private ObservableCollection<LunchEntity> GetLunchByDay(ObservableCollection<LunchEntity> Restaurantsss, int weekday)
		{
			var restaurants = new ObservableCollection<LunchEntity>();

			List<FoodItem> menu = new List<FoodItem>();
			foreach (var r in Restaurants)
			{
				menu = new List<FoodItem>();

				foreach (var m in r.Menu)
				{
					if (m.DayNumber == weekday || m.DayNumber==0)
					{
						// A single-line item moves its text into FoodSecond and clears Food. On
						// later days it has empty Food and a non-empty FoodSecond, so it is left
						// as is.
						if(string.IsNullOrEmpty(m.FoodSecond) || m.Food.Equals(m.FoodSecond))
                        {
							m.FoodSecond = m.Food;
							m.Food = string.Empty;
						}
						menu.Add(m);
					}
				}
				restaurants.Add(new LunchEntity
				{
					Menu = menu,
					Id = r.Id,
					Name = r.Name,
					SortOrder = r.SortOrder,
					Url = r.Url,
					ImageName = GetResturangImageName(r)

				});
			}
			return restaurants;
		}

		/// <summary>
		/// Maps four known restaurant names, compared in lower case, to image names; any other name
		/// uses SortOrder as text, for example SortOrder 3 gives "3".
		/// </summary>
		private string GetResturangImageName(LunchEntity rest)
        {
			switch (rest.Name.ToLower())
			{
				case "emmas":
					return "Emmas";
				case "ericofood":
					return "ericofood";
				case "the factory":
					return "Factory";
				case "kitchenclub":
					return "kitchenclub";
				default :
					return rest.SortOrder.ToString();
			}
		}
		/// <summary>
		/// Awaits LoadDataAsync directly, without creating a loading dialog.
		/// </summary>
		private async Task ReloadDataAsync()
		{
			await LoadDataAsync();
		}
	}
}
