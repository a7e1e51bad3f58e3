/*
 * Logs out as soon as the page is built, then publishes "show-onboarding" once logout reports
 * back.
 */
using TinyPubSubLib;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutView
    {
        public LogoutView()
        {
            InitializeComponent();

            authView.Logout(success =>
            {
                // Published whatever value the callback's success argument carries.
                TinyPubSub.Publish("show-onboarding");
            });
        }
    }
}
