// Stands in for TinyPubSub's subscription record.
using System;

namespace TinyPubSubLib
{
    /// <summary>
    /// One subscriber on one channel: who owns it, its tag, and how it takes a published argument.
    /// </summary>
    internal class Subscription
    {
        public object Owner { get; set; }

        public string Channel { get; set; }

        public string Tag { get; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Whether a published argument reaches this subscriber.
        /// </summary>
        public Func<object, bool> Accepts { get; set; }

        public Action<object> Invoke { get; set; }
    }
}
