// Stand-in for Prism (Microsoft.Practices.Prism): the module contract that the shell loads, and an event aggregator
// that hands each published payload to every subscriber.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            EventBase found;
            if (!_events.TryGetValue(typeof(TEventType), out found))
            {
                _events[typeof(TEventType)] = found = new TEventType();
            }
            return (TEventType)found;
        }
    }

    public abstract class EventBase
    {
    }

    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// This stub keeps a strong reference and returns nothing, unlike Prism, which by default
        /// holds subscribers weakly and returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action<TPayload> action) => _subscribers.Add(action);

        public void Publish(TPayload payload) => _subscribers.ForEach(subscriber => subscriber(payload));
    }
}
