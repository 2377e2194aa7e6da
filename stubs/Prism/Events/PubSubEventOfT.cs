// Stand-in for Prism's Prism.Events.PubSubEvent<TPayload>: an event with a payload; subscribers run synchronously on publish.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly Dictionary<Action<TPayload>, SubscriptionToken> _tokens = new Dictionary<Action<TPayload>, SubscriptionToken>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter)
        {
            var token = InternalSubscribe(arguments =>
            {
                var payload = (TPayload)arguments[0];
                if (filter == null || filter(payload))
                {
                    action(payload);
                }
            });
            lock (_tokens)
            {
                // An action subscribed twice keeps only its latest token, so a second Unsubscribe
                // of it finds none; Prism removes a matching subscription per call.
                _tokens[action] = token;
            }
            return token;
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            SubscriptionToken token;
            lock (_tokens)
            {
                if (!_tokens.TryGetValue(subscriber, out token)) return;
                _tokens.Remove(subscriber);
            }
            Unsubscribe(token);
        }
    }
}
