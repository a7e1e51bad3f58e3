using DALNONO.Mobile.Views.Base;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Social
{
    [Module("myteam")]
    public partial class ProfileTeamView : ContentPage
    {
        /// <summary>
        /// Opened through navigation by the "myteam" module key on this class.
        /// </summary>
        public ProfileTeamView()
        {
            // Builds the layout from the page's markup; must run first.
            InitializeComponent();
        }
    }
}
