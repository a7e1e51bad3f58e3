/*
 * Backs the More page by splitting the store's non-tabbar modules into a first section of up to
 * three rows and a second section with the rest, each with an explicit height. Picking a row sets
 * CurrentPage, which runs OnItemSelected to push the module's page and then clears itself.
 * Metadata can switch on an external-browser mode with a prepared URL, and the other commands
 * change portal or log out.
 */
using Autofac;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Settings
{
    public class MoreViewModel : ViewModelBase, ITakesMetadata
    {
        private PortalObjModulesItem _currentPage;
        string logo;
        int firstHeight, itemsHeight;
        /// <summary>
        /// List heights are row counts times this value.
        /// </summary>
        public const int ROW_HEIGHT = 56;
        public const int FIRST_SECTION_NOI = 3;

        /// <summary>
        /// Every change to NonTabbarItems rebuilds both sections; e.g. seven items give FirstItems
        /// of three, Items of four (indices 3 to 6) and ItemsHeight 4 * 56 = 224.
        /// </summary>
        public MoreViewModel(Store store) : base(null)
        {
            store.Subscribe(state => state.ModuleData.NonTabbarItems, (list) =>
            {
                // Lists shorter than three stay intact, so one item gives a one-element FirstItems
                // while FirstHeight below still stays at 3 * 56 = 168.
                FirstItems = list.Take(System.Math.Min(FIRST_SECTION_NOI, list.Count)).ToList();

                // Drawing the cells programtically to avoid animation when loading from cache
                FirstHeight = FIRST_SECTION_NOI * ROW_HEIGHT; // = 3 * TableView.Rowheight.

                // GetRange is reached only with more than three items, so its start index 3 and
                // count list.Count - 3 stay inside the list.
                if (list.Count > FIRST_SECTION_NOI)
                {
                    Items = list.GetRange(FIRST_SECTION_NOI, System.Math.Max(FIRST_SECTION_NOI, list.Count) - FIRST_SECTION_NOI);
                    ItemsHeight = Items.Count * ROW_HEIGHT;
                }
                else
                    Items = new List<IModuleType>();
                Logo = DALNONO.Mobile.Core.Helpers.Settings.CurrentLogo;
            });

        }

        public MoreViewModel() : this(Resolver.Resolve<Store>()) { }

        /// <summary>
        /// Dispatches the user-settings action with a null argument on the UI thread each first
        /// appearance; the task is awaited inside the dispatched lambda, not by FirstAppear itself.
        /// </summary>
        public override void FirstAppear()
        {
            Device.BeginInvokeOnMainThread(async () => 
            {
                await Resolver.Resolve<Actions>().GetOrSetUserSettingsAction(null);
            });
        }

        public string Logo
        {
            get => logo;
            set
            {
                if (Equals(logo, value))
                    return;

                logo = value;
                OnPropertyChanged();
            }
        }

        public PortalObjModulesItem CurrentPage
        {
            get => _currentPage;
            set
            {
                // Re-entrant: after a non-null pick the reset below calls this setter with null,
                // which stores null, notifies, skips the command, then calls itself once more and
                // stops here because both values are null.
                if (Equals(_currentPage, value))
                    return;

                _currentPage = value;
                OnPropertyChanged();

                if (value != null)
                    OnItemSelected.Execute(value);

                CurrentPage = null; // Reset Currentpage to ensure user can open the same again.
            }
        }

        public int FirstHeight
        {
            get
            {
                return firstHeight;
            }
            set
            {
                if (firstHeight == value)
                    return;

                firstHeight = value;
                OnPropertyChanged();
            }
        }

        public int ItemsHeight
        {
            get
            {
                return itemsHeight;
            }
            set
            {
                if (itemsHeight == value)
                    return;

                itemsHeight = value;
                OnPropertyChanged();
            }
        }

        private bool openExternalBrowser;
        public bool OpenExternalBrowser
        {
            get
            {
                return openExternalBrowser;
            }
            set
            {
                if (openExternalBrowser == value)
                    return;

                openExternalBrowser = value;
                OnPropertyChanged();
            }
        }

        private string externalBrowserUrl;
        public string ExternalBrowserUrl
        {
            get
            {
                return externalBrowserUrl;
            }
            set
            {
                if (Equals(externalBrowserUrl, value))
                    return;

                externalBrowserUrl = value;
                OnPropertyChanged();
            }
        }

        List<IModuleType> firstItems;

        public List<IModuleType> FirstItems
        {
            get => firstItems;
            set
            {
                if (Equals(firstItems, value))
                    return;

                firstItems = value;
                OnPropertyChanged();
            }
        }

        private List<IModuleType> items;

        public List<IModuleType> Items
        {
            get => items;
            set
            {
                if (Equals(items, value))
                    return;

                items = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new Command is built on every read. Only arguments that are IModuleType navigate, and
        /// only when ModuleMapper.Resolve returns a page; the push is started without being
        /// awaited.
        /// </summary>
        public ICommand OnItemSelected => new Xamarin.Forms.Command((arg) =>
        {
            var item = arg as IModuleType;
            if (item != null)
            {
                var page = ModuleMapper.Resolve(item);
                if (page != null)
                    Navigation.PushAsync(page);
            }
        });
        public ICommand ChangeSite => new Xamarin.Forms.Command(() =>
        {
            App.MainNavigator.ShowSelectPortal();
        });

        public ICommand Logout => new Xamarin.Forms.Command(() =>
        {
            // The onboarding flag and stored user settings are cleared before the navigator logs
            // out.
            DALNONO.Mobile.Core.Helpers.Settings.OnboardingComplete = false;
            DALNONO.Mobile.Core.Helpers.Settings.ResetUserSettings();
            App.MainNavigator.Logout();
        });

        public void LoadFromMetadata(object data)
        {
            // Only JObject metadata is read; anything else leaves the browser properties as they
            // were, and nothing here sets OpenExternalBrowser back to false.
            if (data is JObject obj)
            {
                var value = obj.GetValue("openPageOrUrlInExternalBrowser");
                // The flag is compared as text, ignoring case, so "True" or "TRUE" pass; a missing
                // key gives null and counts as false.
                if (value?.ToString().Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false)
                {
                    JToken addUserDataValue = obj.GetValue("adduserdata");
                    bool hasToAddUserData = false;
                    if (addUserDataValue != null)
                    {
                        // Only the exact text "1" turns on user data; "true" or a missing key
                        // leave it false.
                        hasToAddUserData = addUserDataValue.ToString() == "1" ? true : false;
                    }
                    JToken url = obj.GetValue("url");
                    // The external browser is switched on only when a url is given.
                    if (!string.IsNullOrEmpty(url?.ToString()))
                    {
                        OpenExternalBrowser = true;
                        ExternalBrowserUrl = UriHelper.UrlWithApiKey(url?.ToString(), hasToAddUserData);
                    }
                }
            }
        }
    }
}
