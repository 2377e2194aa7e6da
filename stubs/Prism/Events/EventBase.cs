// Stand-in for Prism's Prism.Events.EventBase (Prism is not served here): the subscriptions an event keeps.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public abstract class EventBase
    {
        /// <summary>
        /// Subscribers are held strongly; Prism by default keeps only weak references, so collected
        /// subscribers drop out.
        /// </summary>
        private readonly List<KeyValuePair<SubscriptionToken, Action<object[]>>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Action<object[]>>>();

        protected SubscriptionToken InternalSubscribe(Action<object[]> action)
        {
            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<object[]>>(token, action));
            return token;
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Key == token);
        }

        protected void InternalPublish(params object[] arguments)
        {
            KeyValuePair<SubscriptionToken, Action<object[]>>[] subscriptions;
            lock (_subscriptions)
                subscriptions = _subscriptions.ToArray();
            foreach (var subscription in subscriptions)
                subscription.Value(arguments);
        }
    }
}
