// Stands in for TinyXamarinFirebase.Forms' FirebaseXamarinHelper.
using System;

namespace TinyXamarinFirebase.Forms
{
    /// <summary>
    /// How store callbacks get onto the UI thread; the app sets it at start.
    /// </summary>
    public static class FirebaseXamarinHelper
    {
        public static Action<Action> RunOnUIThread { get; set; } = action => action();
    }
}
