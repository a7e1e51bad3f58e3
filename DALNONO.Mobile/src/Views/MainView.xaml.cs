/*
 * The root tabbed page starts with a home tab and a more tab, and rebuilds the tabs between them
 * whenever the store's module data changes. PopulateTabbar compares a hash of the tab items with
 * the last one built. When the hash differs, it removes the pages it inserted earlier, inserts
 * newly resolved pages starting at index 1, and returns to the first tab. It publishes
 * "tabbar-changed" on every call with a non-null list, even when no rebuild happens.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.Settings;

using TinyPubSubLib;

namespace DALNONO.Mobile.Views {
    public partial class MainView : Xamarin.Forms.TabbedPage {


        /// <summary>
        /// Hash of the item list last built into the tab bar, used to skip rebuilding when nothing
        /// changed.
        /// </summary>
        private int currentTabBarItemsHash;

        /// <summary>
        /// Static, so it is shared by every instance; it holds only pages inserted by
        /// PopulateTabbar, never the home or more pages.
        /// </summary>
        public static List<Page> CurrentTabPages { get; set; } = new List<Page>();

        public MainView() : this(Resolver.Resolve<HomeViewModel>(), Resolver.Resolve<Store>()) {
        }

        public MainView(HomeViewModel vm, Store store) {
            InitializeComponent();


            BindingContext = vm;
            vm.Navigation = this.Navigation;

            SetPlatformSpecifics();

            NavigationPage.SetHasNavigationBar(this, true);

            Children.Add(Resolver.Resolve<HomeView>());

            Children.Add(Resolver.Resolve<MoreView>());

            store.Subscribe<ModuleState>(
                state => state.ModuleData,
                PopulateTabbar
            );

            // Lets other code switch the selection back to the home tab at index 0.
            TinyPubSub.Subscribe("open-first-tab", () => {
                CurrentPage = Children[0];
            });
        }

        private void SetPlatformSpecifics() {
            On<Android>().SetIsSwipePagingEnabled(false);
            On<Android>().SetIsSmoothScrollEnabled(false);

            On<Android>().SetBarSelectedItemColor(Color.FromHex(DALNONO.Mobile.Core.Helpers.Settings.IconColor));
        }

        protected override void OnCurrentPageChanged() {
            base.OnCurrentPageChanged();
            // Stores the selected tab's title in shared settings on every selection change.
            DALNONO.Mobile.Core.Helpers.Settings.CurrentTabbedPageTitleName = CurrentPage.Title;
        }


        public void PopulateTabbar(ModuleState state) {
            var list = state.TabbarItems;
            if (list == null) return;

            // Because the hash is a plain sum, the same items in a different order give the same
            // value and keep the existing tabs.
            int listHash = GetPageListHash(list);
            if (listHash != currentTabBarItemsHash) {
                currentTabBarItemsHash = listHash;

                RemoveCurrentItemsFromTabbar();

                // Starting at 1 keeps home first, and each insert pushes the more page further
                // right, so it stays last.
                int currentIndex = 1;
                foreach (var pageItem in list) {
                    var page = ModuleMapper.Resolve(pageItem, true);

                    // Items the mapper cannot resolve are skipped without using up an index.
                    if (page != null) {
                        var icon = ModuleMapper.MapIcon(pageItem.Icon);
                        if (icon != null) {
                            page.IconImageSource = icon;
                        }
                        page.Title = pageItem.Name;

                        Children.Insert(currentIndex++, page);

                        CurrentTabPages.Add(page);
                        pageItem.SetInstance(page);
                    }
                }
                CurrentPage = Children[0];
            }

            TinyPubSub.Publish("tabbar-changed");
        }

        private int GetPageListHash(List<IModuleType> list) {
            int hash = 0;
            foreach (var item in list) {
                hash += item.Name.GetHashCode() + (item.GetMetadata()?.GetHashCode() ?? 0);
            }

            return hash;
        }

        private void RemoveCurrentItemsFromTabbar() {
            if (CurrentTabPages != null) {
                foreach (var page in CurrentTabPages) {
                    this.Children.Remove(page);
                }
                CurrentTabPages.Clear();
            }
        }
    }
}
