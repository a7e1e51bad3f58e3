/*
 * Room-booking page that takes a view model, gives it the page's navigation, binds it, and tells
 * it when the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Conference;

namespace DALNONO.Mobile.Views.Conference
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookRoomView : ContentPage
    {
        /// <summary>
        /// Gets the view model from Resolver, then runs the constructor below.
        /// </summary>
        public BookRoomView() : this(Resolver.Resolve<BookRoomViewModel>())
        {
        }

        public BookRoomView(BookRoomViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;
            // Pages pushed on top of this one show an empty back-button title.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override void OnAppearing()
        {
            (BindingContext as ViewModelBase).Appearing();
            // The view model's Appearing runs before the base page's appearing logic.
            base.OnAppearing();
        }
    }
}
