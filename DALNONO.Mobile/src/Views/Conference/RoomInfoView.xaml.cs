/*
 * Binds a BookRoomViewModel, resolved when none is passed in, to this page, gives it the page's
 * Navigation, and tells it each time the page appears.
 */
using Xamarin.Forms;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Conference;

namespace DALNONO.Mobile.Views.Conference
{
    public partial class RoomInfoView : ContentPage
    {

        public RoomInfoView() : this(Resolver.Resolve<BookRoomViewModel>())
        {

        }
        public RoomInfoView(BookRoomViewModel vm)
        {
            InitializeComponent();

            // The view model receives this page's navigation stack so it can push or pop pages
            // itself.
            vm.Navigation = Navigation;
            BindingContext = vm;
            NavigationPage.SetBackButtonTitle(this, null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ViewModelBase).Appearing();
        }
    }
}
