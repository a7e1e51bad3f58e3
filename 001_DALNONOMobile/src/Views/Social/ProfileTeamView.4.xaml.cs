using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    [ModuleAttribute("myteam")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileTeamView : ContentPage
    {
        public ProfileTeamView()
        {
            this.InitializeComponent();
            // Cast assumes the "Background" resource exists and holds a Color; a missing key or
            // other type throws here, during page construction.
            Shell.SetBackgroundColor(this, (Color)App.Current.Resources["Background"]);
            // Hides the Shell tab bar while this page is shown.
            Shell.SetTabBarIsVisible(this, false);
        }

    }
}
