// Stands in for Xamarin.CommunityToolkit's StateView.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// What a StateLayout shows in one state: its Template repeated RepeatCount times, or itself.
    /// </summary>
    public class StateView : ContentView
    {
        public LayoutState StateKey { get; set; }

        public int RepeatCount { get; set; } = 1;

        public DataTemplate Template { get; set; }
    }
}
