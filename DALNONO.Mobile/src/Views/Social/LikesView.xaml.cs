/*
 * Page for likes that binds one LikesViewModel, lets a caller set the id to load, and pushes a
 * user profile page when an item is tapped.
 */
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DALNONO.Mobile.Views.Social
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class LikesView : ContentPage
  {
    readonly LikesViewModel ViewModel = new LikesViewModel();
    public LikesView()
    {
      InitializeComponent();
      BindingContext = ViewModel;
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      ((ViewModelBase)BindingContext).Appearing();
    }

    public void SetUpdateId(string id)
    {
      // The id is set before OnAppear so that the reload uses the new id.
      ViewModel.Id = id;
      ViewModel.OnAppear();
    }

    async void Handle_Tapped(object sender, System.EventArgs e)
    {
      // Events that are not TappedEventArgs are ignored, and the tap parameter is used as the user
      // id.
      var eventArgs = e as TappedEventArgs;
      if (eventArgs != null)
      {
        var profile = Resolver.Resolve<UserProfileView>();
        profile.SetUserId(eventArgs.Parameter.ToString());
        await Navigation.PushAsync(profile);
      }
    }
  }
}
