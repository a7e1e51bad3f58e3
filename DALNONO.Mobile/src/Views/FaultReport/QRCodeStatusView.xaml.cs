/*
 * Page for a QR code status view model. The parameterless constructor resolves that view model and
 * chains to the other constructor, which gives it this page's navigation and binds it.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.FaultReport;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.FaultReport
{
    public partial class QRCodeStatusView : ContentPage
    {
        public QRCodeStatusView() : this(Resolver.Resolve<QRCodeStatusViewModel>())
        {
        }

        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }

        public QRCodeStatusView(QRCodeStatusViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;
        }
    }
}
