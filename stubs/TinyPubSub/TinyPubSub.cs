// Stands in for the TinyPubSub package's static TinyPubSub class: publish/subscribe by channel name,
// delivered synchronously on the publishing thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyPubSubLib
{
    /// <summary>
    /// Channels of subscribers. A plain subscriber hears every publish on its channel; a typed one
    /// only publishes whose argument is of its type.
    /// </summary>
    public static class TinyPubSub
    {
        private static readonly List<Subscription> Subscriptions = new List<Subscription>();

        /// <returns>The tag that <see cref="Unsubscribe(string)"/> takes.</returns>
        public static string Subscribe(string channel, Action action) => Subscribe(null, channel, action);

        public static string Subscribe(object owner, string channel, Action action)
        {
            return Add(new Subscription { Owner = owner, Channel = channel, Accepts = o => true, Invoke = o => action() });
        }

        public static string Subscribe<T>(object owner, string channel, Action<T> action)
        {
            return Add(new Subscription { Owner = owner, Channel = channel, Accepts = o => o is T, Invoke = o => action((T)o) });
        }

        public static void Publish(string channel, string argument = null) => Deliver(channel, argument);

        public static void Publish<T>(string channel, T instance) => Deliver(channel, instance);

        /// <summary>
        /// Removes every subscription of this owner.
        /// </summary>
        public static void Unsubscribe(object owner)
        {
            if (owner != null)
            {
                Remove(s => s.Owner == owner);
            }
        }

        /// <summary>
        /// Removes the subscription with this tag, or every subscription on the channel of this name.
        /// </summary>
        public static void Unsubscribe(string tagOrChannel)
        {
            Remove(s => s.Tag == tagOrChannel || s.Channel == tagOrChannel);
        }

        private static string Add(Subscription subscription)
        {
            lock (Subscriptions)
            {
                Subscriptions.Add(subscription);
            }

            return subscription.Tag;
        }

        private static void Remove(Predicate<Subscription> match)
        {
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(match);
            }
        }

        private static void Deliver(string channel, object argument)
        {
            List<Subscription> listeners;
            lock (Subscriptions)
            {
                listeners = Subscriptions.Where(s => s.Channel == channel && s.Accepts(argument)).ToList();
            }

            foreach (var listener in listeners)
            {
                listener.Invoke(argument);
            }
        }
    }
}
