// Stand-in for Prism's Prism.Events.PubSubEvent: an event without payload; subscribers run synchronously on publish.
using System;

namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action)
        {
            return InternalSubscribe(arguments => action());
        }

        public void Publish()
        {
            InternalPublish();
        }
    }
}
