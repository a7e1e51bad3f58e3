/*
 * Xamarin.Forms page for one delivery that passes its work to a SingleDeliveryViewModel, which it
 * either resolves itself or receives from the caller, then binds to the page and notifies when the
 * page appears or a consignment is set.
 */
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.ViewModels.MyDeliveries;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.MyDeliveries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleDeliveryView : ContentPage
    {
        private readonly SingleDeliveryViewModel viewModel;

        public SingleDeliveryView()
            : this(Resolver.Resolve<SingleDeliveryViewModel>())
        {
        }

        public SingleDeliveryView(SingleDeliveryViewModel viewModel)
        {
            InitializeComponent();
            // Gives the view model this page's navigation stack so it can push or pop pages.
            viewModel.Navigation = Navigation;
            this.viewModel = viewModel;
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            // The view model is notified before the base page's appearing logic runs.
            viewModel.Appearing();
            base.OnAppearing();
        }

        public void SetConsignment(ConsignmentBase consignment)
        {
            viewModel.LoadConsignment(consignment);
        }
    }
}
