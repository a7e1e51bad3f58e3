using System.Collections.ObjectModel;
using DALNONO.Mobile.Interfaces;

namespace DALNONO.Mobile.StateStore
{
    /// <summary>
    /// The widgets of the home feed. One instance lives as long as the app state.
    /// </summary>
    public class WidgetCollection : ObservableCollection<IWidget>
    {
    }
}
