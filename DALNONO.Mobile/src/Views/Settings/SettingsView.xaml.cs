/*
 * Settings page that binds a view model, gives it this page's navigation, and forwards the page's
 * appear and disappear events to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Settings;

namespace DALNONO.Mobile.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentPage
    {
        #region Constructor

        /// <summary>
        /// The parameterless form gets the view model from Resolver.
        /// </summary>
        public SettingsView() : this(Resolver.Resolve<SettingsViewModel>()) { }

        public SettingsView(SettingsViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;
        }

        #endregion

        #region Overriden Methods
        /// <summary>
        /// The cast needs BindingContext to remain a ViewModelBase, or it throws
        /// InvalidCastException.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ((ViewModelBase)BindingContext).Disappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).Appearing();
        }
        #endregion
    }
}
