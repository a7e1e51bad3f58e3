using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DALNONO.Mobile.StateStore
{
    /// <summary>
    /// Calls subscribers back, on the main thread, when the value their selector picks from the
    /// app state changes. A null value is not reported.
    /// </summary>
    public class Store : IStore
    {
        private readonly IAppState state;

        public Store(IAppState state)
        {
            this.state = state;
            state.PropertyChanged += (sender, e) =>
            {
                List<StoreStateSelector> subscribers;
                lock (Subscribers)
                {
                    subscribers = Subscribers.ToList();
                }

                foreach (var subscriber in subscribers)
                {
                    EvalSubscriber(subscriber);
                }
            };
        }

        public List<StoreStateSelector> Subscribers { get; set; } = new List<StoreStateSelector>();

        public void Disable(StoreStateSelector selector)
        {
            selector.Active = false;
        }

        public void Enable(StoreStateSelector selector)
        {
            selector.Active = true;
            EvalSubscriber(selector);
        }

        /// <summary>
        /// Runs the selector now and calls back if its value differs from the last one. A selector
        /// that returns the state itself is called back on every change.
        /// </summary>
        public void EvalSubscriber(StoreStateSelector subscriber)
        {
            if (!subscriber.Active)
            {
                return;
            }

            object value;
            try
            {
                value = subscriber.Selector(state);
            }
            catch (Exception)
            {
                // A selector that can't be evaluated yet (e.g. a null part of the state) reports
                // nothing.
                return;
            }

            var changed = ReferenceEquals(value, state) || !Equals(value, subscriber.LastValue);
            subscriber.LastValue = value;
            if (value == null || !changed)
            {
                return;
            }

            void Report()
            {
                try
                {
                    subscriber.OnDataChanged(value, state);
                }
                catch (Exception e)
                {
                    ExceptionHelper.HandleSilent(e, "Store subscriber failed");
                }
            }

            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(Report);
            }
            else
            {
                Report();
            }
        }

        public StoreStateSelector Subscribe<T>(Func<IAppState, T> selector, Action<T, IAppState> onDataChanged)
        {
            var subscriber = new StoreStateSelector(s => selector(s), (value, s) => onDataChanged((T)value, s));
            lock (Subscribers)
            {
                Subscribers.Add(subscriber);
            }

            EvalSubscriber(subscriber);
            return subscriber;
        }

        public StoreStateSelector Subscribe<T>(Func<IAppState, T> selector, Action<T> onDataChanged)
        {
            return Subscribe(selector, (T value, IAppState s) => onDataChanged(value));
        }

        public void Unsubscribe(StoreStateSelector selector)
        {
            lock (Subscribers)
            {
                Subscribers.Remove(selector);
            }
        }
    }
}
