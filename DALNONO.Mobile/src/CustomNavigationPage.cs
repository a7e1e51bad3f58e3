using Xamarin.Forms;

namespace DALNONO.Mobile
{
    /// <summary>
    /// The navigation page the app's flows are rooted in.
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
