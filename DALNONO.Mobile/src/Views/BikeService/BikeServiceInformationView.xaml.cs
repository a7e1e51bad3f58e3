/*
 * Xamarin.Forms page that loads its compiled XAML, passes its navigation to the supplied view
 * model and binds to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ViewModels.BikeService;

namespace Views.BikeService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeServiceInformationView : ContentPage
    {
        public BikeServiceInformationView(BikeServiceInformationViewModel vm)
        {
            this.InitializeComponent();

            // Lets the view model navigate from this page.
            vm.Navigation = this.Navigation;

            BindingContext = vm;
        }
    }
}
