/*
 * Declares a subscription store: Subscribe takes a selector over IAppState and a change callback,
 * and returns a StoreStateSelector that is later passed to Disable, Enable, EvalSubscriber or
 * Unsubscribe.
 */
using System.Collections.Generic;
using System;

namespace DALNONO.Mobile.StateStore
{
    public interface IStore
    {
        List<StoreStateSelector> Subscribers { get; set; }

        void Disable(StoreStateSelector selector);
        void Enable(StoreStateSelector selector);
        void EvalSubscriber(StoreStateSelector subscriber);
        StoreStateSelector Subscribe<T>(Func<IAppState, T> selector, Action<T, IAppState> onDataChanged);
        StoreStateSelector Subscribe<T>(Func<IAppState, T> selector, Action<T> onDataChanged);
        void Unsubscribe(StoreStateSelector selector);
    }
}
