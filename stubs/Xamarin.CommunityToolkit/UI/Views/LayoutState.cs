// Stands in for Xamarin.CommunityToolkit's LayoutState.
namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// The state a StateLayout shows; None shows the layout's own children.
    /// </summary>
    public enum LayoutState
    {
        None,
        Loading,
        Saving,
        Success,
        Error,
        Empty,
        Custom
    }
}
