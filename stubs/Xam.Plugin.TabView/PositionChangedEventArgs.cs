// Stands in for Xam.Plugin.TabView's PositionChangedEventArgs.
using System;

namespace Xam.Plugin.TabView
{
    /// <summary>
    /// The tab index that became selected.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        public int NewPosition { get; set; }
    }
}
