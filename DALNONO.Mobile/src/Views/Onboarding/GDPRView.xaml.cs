/*
 * Page whose view model comes from Resolver or the caller, receives the page's Navigation, becomes
 * the binding context, and is told each time the page appears.
 */
using DALNONO.Mobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GDPRView : ContentPage
    {
        public GDPRView() : this(Resolver.Resolve<GDPRViewModel>()) { }

        public GDPRView(GDPRViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;
        }

        /// <summary>
        /// The cast expects the binding context to still derive from ViewModelBase.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
    }
}
