using DALNONO.Mobile.ViewModels.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HeaderData = DALNONO.Mobile.Core.Module.Navigation.HeaderData;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [Module("fault-report")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestMainView : ContentPage
    {
        /// <summary>
        /// Code-behind for the fault-report page; the open and closed request tabs live in the
        /// XAML.
        /// </summary>
        public ServiceRequestMainView() {
            // Builds the XAML-declared tabs and lists; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
