/*
 * A page lists meeting rooms and books whichever one is tapped. The parameterless constructor
 * resolves the view model and passes it to the constructor that binds it, and OnAppearing notifies
 * the view model before the base call.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Conference;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Conference
{
    [Module("pronestor")]
    public partial class PronestorView : ContentPage
    {
        public PronestorView()
        : this(Resolver.Resolve<PronestorViewModel>())
        {
        }

        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();

            base.OnAppearing();
        }
        
        public PronestorView(PronestorViewModel vm)
        {
            InitializeComponent();
            // Gives the view model this page's navigation stack so its commands can move between
            // pages.
            vm.Navigation = Navigation;
            BindingContext = vm;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting the selection back to null raises this event again, and this type check
            // ignores that.
            if (e.SelectedItem is Core.Rest.Models.MeetingRoom bookingRoomModel)
            {
                if (BindingContext is PronestorViewModel vm)
                { 
                    // Clearing the selection afterwards lets the same room be selected again.
                    vm.BookRoom.Execute(bookingRoomModel);
                    ((ListView) sender).SelectedItem = null;
                }
            }
        }
    }
}
