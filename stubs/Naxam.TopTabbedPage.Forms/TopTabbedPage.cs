// Stands in for Naxam.TopTabbedPage.Forms' TopTabbedPage: a TabbedPage whose tabs the platform
// draws at the top.
using Xamarin.Forms;

namespace Naxam.Controls.Forms
{
    /// <summary>
    /// A tabbed page with its tabs on top.
    /// </summary>
    public class TopTabbedPage : TabbedPage
    {
    }
}
