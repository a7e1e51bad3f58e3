using Xamarin.Forms;

namespace DALNONO.Mobile
{
    /// <summary>
    /// The blank page shown from the app's construction until OnStart picks the first real page.
    /// </summary>
    public class MainPage : ContentPage
    {
        public MainPage()
        {
            BackgroundColor = Color.White;
            Content = new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        }
    }
}
