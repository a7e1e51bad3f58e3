using DALNONO.Mobile.ViewModels.ServiceRequest;
using Xam.Plugin.TabView;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [ModuleAttribute("fault-report")]
    public partial class ServiceRequestMainView : ContentPage
    {
	    /// <summary>
	    /// Parameterless constructor for XAML or navigation that cannot pass arguments; it takes
	    /// the view model from Resolver and hands it to the main constructor.
	    /// </summary>
	    public ServiceRequestMainView () : this (Resolver.Resolve<ServiceRequestMainViewModel>())        
	    {
	    }

        public ServiceRequestMainView(ServiceRequestMainViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
            vm.Navigation = Navigation;
            // Closed tab starts gray so the open tab reads as active before any PositionChanged
            // event fires.
            closedTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            listViewClosed.ItemTapped += (sender, e) =>
            {
                // Setting SelectedItem to null can raise ItemTapped with a null item; this guard
                // skips that case.
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            };
            listViewOpne.ItemTapped += (sender, e) =>
            {
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            };
            tabViewControl.PositionChanged += TabViewControl_PositionChanged;
        }

        private void TabViewControl_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            // Position 1 is the closed tab; every other position is treated as the open tab.
            if (e.NewPosition == 1)
            {
                closedTab.HeaderTextColor = Color.Black;
                openTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            }
            else
            {
                closedTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
                openTab.HeaderTextColor = Color.Black;
            }
        }

        private void TabViewControl_PositionChanging(object sender, PositionChangingEventArgs e)
        {

        }

        /// <summary>
        /// The view model is notified before the base page runs its own appearing handling.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }

    }
}
