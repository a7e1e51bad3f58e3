// Stands in for Xam.Plugin.TabView's PositionChangingEventArgs.
using System;

namespace Xam.Plugin.TabView
{
    /// <summary>
    /// A tab change about to happen.
    /// </summary>
    public class PositionChangingEventArgs : EventArgs
    {
        public int NewPosition { get; set; }
    }
}
