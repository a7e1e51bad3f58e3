/*
 * Code-behind for a Xamarin.Forms page that takes a BookRoomStatusViewModel, passed in or
 * resolved, binds it as the page's context, and tells it when the page appears.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Conference;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Conference
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookRoomStatusView : ContentPage
    {
        /// <summary>
        /// Delegates to the other constructor with a view model from Resolver.
        /// </summary>
        public BookRoomStatusView() : this(Resolver.Resolve<BookRoomStatusViewModel>())
        { }
        public BookRoomStatusView(BookRoomStatusViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;
            NavigationPage.SetBackButtonTitle(this, null);
        }

        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
    }
}
