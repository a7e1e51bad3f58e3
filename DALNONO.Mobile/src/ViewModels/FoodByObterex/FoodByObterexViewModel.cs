/*
 * Loads the lunch menus for the current portal and exposes them as a bindable restaurant list.
 * FirstAppear sets the header and today's date, then calls LoadDataAsync. Assigning a new
 * ActiveLanguage starts another load on a background task. LoadDataAsync fetches the menus,
 * applies the language to every menu item, collects the languages offered and splits each food
 * text at its first line break. It then publishes the results on the main thread. Assigning
 * SelectedItem opens that restaurant's Url. The file also holds an empty weekly view model and a
 * holder for one weekday's restaurants.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.FoodByObterex
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class FoodByObterexViewModel : ViewModelBase
    {
        private readonly FoodByObterexService _foodByObterexService;

        /// <summary>
        /// Starts as an empty collection, so bindings have a list to show before the first load
        /// finishes.
        /// </summary>
        private ObservableCollection<LunchEntity> _restaurants = new ObservableCollection<LunchEntity>();

        public FoodByObterexViewModel(FoodByObterexService foodByObterexService) : base()
        {
            _foodByObterexService = foodByObterexService;
        }

        private string _activeLanguage;

        private string[] _activeLanguages;
        public string[] ActiveLanguages
        {
            get => _activeLanguages;
            set
            {
                // Arrays compare by reference here, so a new array with the same contents still
                // raises a change.
                if (Equals(ActiveLanguages, value))
                    return;
                _activeLanguages = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<LunchEntity> Restaurants
        {
            get => _restaurants;
            private set
            {
                if (Equals(Restaurants, value))
                    return;
                _restaurants = value;
                OnPropertyChanged();
            }
        }

        private string _header;
        public string Header
        {
            get => _header;
            set
            {
                if(string.Equals(_header, value))
                    return;
                _header = value;
                OnPropertyChanged();
            }
        }

        private DateTime _date;
        public DateTime Date
        {
            get => _date;
            set
            {
                if(_date.Equals(value))
                    return;
                _date = value;
                OnPropertyChanged();
            }
        }

        public override void FirstAppear()
        {
            base.FirstAppear();
            // Midnight of the local current day.
            var today = DateTime.Now.Date;
            Device.BeginInvokeOnMainThread(async () =>
            {
                Header = "Today's menu";
                Date = today;
                await LoadDataAsync();
            });
        }

        public string ActiveLanguage
        {
            get => _activeLanguage;
            set
            {
                // A null value is ignored, keeping the previous language and skipping a reload.
                if (_activeLanguage == value || value == null)
                    return;
                _activeLanguage = value;
                OnPropertyChanged();
                // The load runs off the caller's thread; LoadDataAsync moves its own UI updates
                // back to the main thread.
                Task.Run(async () =>
                {
                    await LoadDataAsync();
                });
            }
        }

        public LunchEntity SelectedItem
        {
            // The getter always returns default, so nothing is stored and the same restaurant can
            // be picked again.
            get => default;
            set
            {
                // This returns early only for null; every non-null value opens its Url.
                if (Equals(SelectedItem, value))
                    return;
                if (value != null)
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await UriHelper.OpenUrl(this, value.Url, value.Name, true);
                    });
                OnPropertyChanged();
            }
        }


        public async Task LoadDataAsync()
        {
            try
            {
                var data = await _foodByObterexService.GetLunchMenusAsync(Settings.CurrentPortalName.ToLower(), true);
                if (data != null && data.Any())
                {
                    var language = this.ActiveLanguage;
                    // Before any language is chosen, the saved LunchLanguage setting, converted
                    // through LanguageTransform.GetName, is used.
                    if (string.IsNullOrEmpty(ActiveLanguage))
                    {
                        language = LanguageTransform.GetName(Settings.LunchLanguage);
                    }

                    var list = data.ToList();
                    var langs = new List<string>();
                    foreach (var restaurant in list)
                    {
                        foreach (var item in restaurant.Menu)
                        {
                            item.SetActiveLanguage(language);
                            // One list is passed by ref to every item, so it gathers the languages
                            // of the whole result.
                            item.PopulateLanguages(ref langs);
                            // Only ever set to true here, never reset to false.
                            if (restaurant.Menu.Count > 1)
                                item.HasMultipleItems = true;
                            // Example: "Soup\nBread" gives Food "Soup" and FoodSecond "Bread".
                            // "A\nB\nC" gives FoodSecond "B\nC", because Trim removes line breaks
                            // only at the ends.
                            var index = item.Food.IndexOf("\n", StringComparison.Ordinal);
                            if (index >= 0)
                            {
                                item.FoodSecond = item.Food.Substring(index + 1).Trim('\n', '\r');
                                item.Food = item.Food.Substring(0, index).Trim('\n', '\r');
                            }
                        }
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Runs only while no languages are known. Assigning ActiveLanguage here
                        // starts another load through its setter if the value changes, and that
                        // load skips this block.
                        if (ActiveLanguages == null || !ActiveLanguages.Any())
                        {
                            ActiveLanguages = langs.ToArray();
                            ActiveLanguage = LanguageTransform.GetName(Settings.LunchLanguage);
                        }
                        // Replacing the whole collection raises one property change instead of one
                        // per item.
                        Restaurants = new ObservableCollection<LunchEntity>(list);
                    });
                }
                else
                {
                    // A null or empty result shows an alert and leaves the current Restaurants
                    // unchanged.
                    Device.BeginInvokeOnMainThread(() => 
                        Acr.UserDialogs.UserDialogs.Instance.Alert("No lunch menu found, please try again later",
                            "My Workplace"));
                }
            }
            catch (Exception e)
            {
                // Errors are passed to the helper and not rethrown, so callers awaiting the load
                // do not see them.
                await ExceptionHelper.HandleAsync(e, "Error loading data in FoodByObterexViewModel");
            }
        }
    }
    public class FoodWeeklyByObterexViewModel : ViewModelBase
    {
        public FoodWeeklyByObterexViewModel() : base()
        {
        }
    }

    /// <summary>
    /// Groups one day's restaurants with that weekday's name, number and date.
    /// </summary>
    public class WeeksRestaurantsMenuModel
    {
        public ObservableCollection<LunchEntity> Restaurants { get; set; }

        public string WeekDay { get; set; }
        public int WeekDayNum { get; set; }
        public DateTime Date { get; set; }
    }
}
