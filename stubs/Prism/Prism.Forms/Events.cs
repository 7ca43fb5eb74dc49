// Stand-in for Prism 7.2 (Prism.Events): the event aggregator and pub/sub events, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>One instance of each event type per aggregator.</summary>
    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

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

    /// <summary>Identifies one subscription; given back to Unsubscribe.</summary>
    public class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable
    {
        readonly Guid _token = Guid.NewGuid();
        Action<SubscriptionToken> _unsubscribeAction;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction)
        {
            _unsubscribeAction = unsubscribeAction;
        }

        public bool Equals(SubscriptionToken other) => other != null && _token == other._token;

        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);

        public override int GetHashCode() => _token.GetHashCode();

        public void Dispose()
        {
            _unsubscribeAction?.Invoke(this);
            _unsubscribeAction = null;
        }
    }

    /// <summary>A subscriber's delegate, held strongly (keep alive) or through a weak reference to its target.</summary>
    internal sealed class Subscription
    {
        readonly Delegate _strong;
        readonly WeakReference _target;
        readonly MethodInfo _method;
        readonly Type _delegateType;

        public Subscription(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Delegate filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (keepSubscriberReferenceAlive || action.Target == null)
            {
                _strong = action;
            }
            else
            {
                _target = new WeakReference(action.Target);
                _method = action.Method;
                _delegateType = action.GetType();
            }
            ThreadOption = threadOption;
            // The filter is held strongly here even for weak subscriptions. Prism holds it through
            // the same weak or strong reference as the action and treats a subscription whose
            // filter target was collected as dead.
            Filter = filter;
            Token = null;
        }

        public ThreadOption ThreadOption { get; }

        public Delegate Filter { get; }

        public SubscriptionToken Token { get; set; }

        /// <summary>The live delegate, or null once a weakly held subscriber is collected.</summary>
        public Delegate GetAction()
        {
            if (_strong != null)
            {
                return _strong;
            }
            var target = _target.Target;
            return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
        }

        public bool Matches(Delegate action)
        {
            var own = GetAction();
            return own != null && own.Target == action.Target && own.Method == action.Method;
        }

        public void Dispatch(Action call)
        {
            switch (ThreadOption)
            {
                case ThreadOption.UIThread:
                    // Prism instead posts to the SynchronizationContext captured when the
                    // aggregator was created, and Subscribe throws InvalidOperationException for
                    // UIThread when that context is null. This stub never throws for it.
                    Device.BeginInvokeOnMainThread(call);
                    break;
                case ThreadOption.BackgroundThread:
                    Task.Run(call);
                    break;
                default:
                    call();
                    break;
            }
        }
    }

    /// <summary>Base of all events: holds the subscriptions.</summary>
    public abstract class EventBase
    {
        readonly List<Subscription> _subscriptions = new List<Subscription>();

        internal SubscriptionToken InternalSubscribe(Subscription subscription)
        {
            subscription.Token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        /// <summary>Live subscriptions that pass their filter for this payload; dead weak ones are dropped.</summary>
        internal List<(Subscription Subscription, Delegate Action)> Targets(Func<Delegate, bool> filter)
        {
            var result = new List<(Subscription, Delegate)>();
            lock (_subscriptions)
            {
                foreach (var subscription in _subscriptions.ToList())
                {
                    var action = subscription.GetAction();
                    if (action == null)
                    {
                        _subscriptions.Remove(subscription);
                    }
                    else if (subscription.Filter == null || filter(subscription.Filter))
                    {
                        result.Add((subscription, action));
                    }
                }
            }
            return result;
        }

        internal void RemoveWhere(Func<Subscription, bool> predicate)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => predicate(s));
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            RemoveWhere(s => s.Token.Equals(token));
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Token.Equals(token));
            }
        }

        internal bool ContainsAction(Delegate action)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Matches(action));
            }
        }
    }

    /// <summary>An event without payload.</summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread, false);

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption) => Subscribe(action, threadOption, false);

        public SubscriptionToken Subscribe(Action action, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) =>
            InternalSubscribe(new Subscription(action, threadOption, keepSubscriberReferenceAlive, null));

        public virtual void Publish()
        {
            foreach (var (subscription, action) in Targets(f => true))
            {
                subscription.Dispatch((Action)action);
            }
        }

        /// <summary>
        /// This removes every subscription matching the delegate, whereas Prism's Unsubscribe
        /// removes only the first match.
        /// </summary>
        public virtual void Unsubscribe(Action subscriber) => RemoveWhere(s => s.Matches(subscriber));

        public virtual bool Contains(Action subscriber) => ContainsAction(subscriber);
    }

    /// <summary>An event with a payload of type TPayload.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread, false);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false);

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        public SubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter) =>
            Subscribe(action, ThreadOption.PublisherThread, false, filter);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter) =>
            InternalSubscribe(new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter));

        public virtual void Publish(TPayload payload)
        {
            foreach (var (subscription, action) in Targets(f => ((Predicate<TPayload>)f)(payload)))
            {
                subscription.Dispatch(() => ((Action<TPayload>)action)(payload));
            }
        }

        /// <summary>
        /// As with the payload-free event, every matching subscription is removed here, not just
        /// the first as in Prism.
        /// </summary>
        public virtual void Unsubscribe(Action<TPayload> subscriber) => RemoveWhere(s => s.Matches(subscriber));

        public virtual bool Contains(Action<TPayload> subscriber) => ContainsAction(subscriber);
    }
}
