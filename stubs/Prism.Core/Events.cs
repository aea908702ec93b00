// Stands in for Prism.Core's event aggregator (namespace Prism.Events): only what the project calls.
namespace Prism.Events
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Hands out one instance per event type, shared by publishers and subscribers.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Gets the single instance of the event type.
        /// </summary>
        /// <typeparam name="TEventType">The event type.</typeparam>
        /// <returns>The event.</returns>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// The default event aggregator.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        /// <inheritdoc/>
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Identifies a subscription, to unsubscribe it.
    /// </summary>
    public sealed class SubscriptionToken
    {
    }

    /// <summary>
    /// Base of events: keeps the subscriptions. A subscription holds its handler's target weakly, so it
    /// does not keep the subscriber alive; once the target is collected the subscription is dropped.
    /// Handlers run on the publishing thread.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// Removes the subscription of <paramref name="token"/>; an unknown or null token is ignored.
        /// </summary>
        /// <param name="token">The token <c>Subscribe</c> returned.</param>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        /// <summary>
        /// Adds a subscription for <paramref name="handler"/>.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <returns>The subscription's token.</returns>
        protected SubscriptionToken InternalSubscribe(Delegate handler)
        {
            var subscription = new Subscription(handler);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }

            return subscription.Token;
        }

        /// <summary>
        /// Gets the handlers of the live subscriptions, dropping those whose subscriber has been collected.
        /// </summary>
        /// <returns>The handlers, in subscription order.</returns>
        protected List<Delegate> GetLiveHandlers()
        {
            var handlers = new List<Delegate>();
            lock (_subscriptions)
            {
                for (int i = 0; i < _subscriptions.Count; i++)
                {
                    var handler = _subscriptions[i].GetHandler();
                    if (handler == null)
                    {
                        _subscriptions.RemoveAt(i--);
                    }
                    else
                    {
                        handlers.Add(handler);
                    }
                }
            }

            return handlers;
        }

        private sealed class Subscription
        {
            private readonly Delegate _static;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Type _delegateType;

            public Subscription(Delegate handler)
            {
                if (handler.Target == null)
                {
                    _static = handler;
                }
                else
                {
                    _target = new WeakReference(handler.Target);
                    _method = handler.Method;
                    _delegateType = handler.GetType();
                }
            }

            public SubscriptionToken Token { get; } = new SubscriptionToken();

            public Delegate GetHandler()
            {
                if (_static != null)
                {
                    return _static;
                }

                var target = _target.Target;
                return target == null ? null : _method.CreateDelegate(_delegateType, target);
            }
        }
    }

    /// <summary>
    /// An event without payload.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Subscribes <paramref name="action"/>; its target is held weakly.
        /// </summary>
        /// <param name="action">The handler.</param>
        /// <returns>The subscription's token.</returns>
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        /// <summary>
        /// Calls every live subscriber on this thread.
        /// </summary>
        public void Publish()
        {
            foreach (var handler in GetLiveHandlers())
            {
                ((Action)handler)();
            }
        }
    }

    /// <summary>
    /// An event with a payload.
    /// </summary>
    /// <typeparam name="TPayload">The payload type.</typeparam>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Subscribes <paramref name="action"/>; its target is held weakly.
        /// </summary>
        /// <param name="action">The handler.</param>
        /// <returns>The subscription's token.</returns>
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        /// <summary>
        /// Calls every live subscriber with <paramref name="payload"/> on this thread.
        /// </summary>
        /// <param name="payload">The payload.</param>
        public void Publish(TPayload payload)
        {
            foreach (var handler in GetLiveHandlers())
            {
                ((Action<TPayload>)handler)(payload);
            }
        }
    }
}
