/*
 * Shows a page bound to a view model, hands it the page's Navigation, scrolls back to the top on a
 * "scrolltop" message and tells the view model each time the page appears.
 */
using System;
using DALNONO.Mobile.ViewModels;
using TinyPubSubLib;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentPage
    {
        public HomeView()
        {
            InitializeComponent();
        }

        public HomeView(HomeViewModel vm)
        {
            InitializeComponent();
            
            vm.Navigation = Navigation;
            NavigationPage.SetHasNavigationBar(this, true);
            BindingContext = vm;            

            TinyPubSub.Subscribe(this, "scrolltop", () =>
            {
                // Runs on the main thread because the message may be published from another
                // thread; the scroll is animated.
                Device.BeginInvokeOnMainThread(() => { widgetScroll.ScrollToAsync(0, 0, true); });
            });
        }

        /// <summary>
        /// The binding context must derive from ViewModelBase, or the cast below throws.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
    }
}
