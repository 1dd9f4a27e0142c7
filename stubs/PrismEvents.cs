// Stand-in for Prism's event aggregator (Prism.Events), which no registry here serves.
// Only the members that the toolbar model calls; every subscription holds its subscriber strongly.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption
    {
        UIThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Keeps one instance per event type. The SynchronizationContext current at creation is the UI
    /// thread that UIThread subscribers are posted to; without one they run on the publisher's thread.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _uiThreadContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existingEvent))
                {
                    existingEvent = new TEventType { UIThreadContext = _uiThreadContext };
                    _events.Add(typeof(TEventType), existingEvent);
                }
                return (TEventType)existingEvent;
            }
        }
    }

    public abstract class EventBase
    {
        internal SynchronizationContext UIThreadContext { get; set; }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            Subscribe(action, threadOption, true);
        }

        // UIThread is the only thread option, so every subscriber is posted to the UI thread.
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            lock (_subscribers)
            {
                _subscribers.Add(action);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers)
            {
                subscribers = _subscribers.ToArray();
            }
            foreach (var subscriber in subscribers)
            {
                if (UIThreadContext == null)
                {
                    subscriber(payload);
                }
                else
                {
                    UIThreadContext.Post(_ => subscriber(payload), null);
                }
            }
        }
    }
}
