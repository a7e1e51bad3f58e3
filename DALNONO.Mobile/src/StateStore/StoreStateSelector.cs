using System;

namespace DALNONO.Mobile.StateStore
{
    /// <summary>
    /// One subscription on the store: the selector, its callback and the value it last reported.
    /// </summary>
    public class StoreStateSelector
    {
        public StoreStateSelector(Func<IAppState, object> selector, Action<object, IAppState> onDataChanged)
        {
            Selector = selector;
            OnDataChanged = onDataChanged;
        }

        public Func<IAppState, object> Selector { get; }
        public Action<object, IAppState> OnDataChanged { get; }
        public object LastValue { get; set; }

        /// <summary>
        /// An inactive selector is skipped when the state changes.
        /// </summary>
        public bool Active { get; set; } = true;
    }
}
