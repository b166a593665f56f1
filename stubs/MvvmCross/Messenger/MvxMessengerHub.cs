// Stand-in for MvvmCross.Plugin.Messenger.MvxMessengerHub (MvvmCross 6.x Messenger plugin): subscriptions per
// message type; weak ones hold their target weakly and are dropped once it is collected; main-thread ones are
// delivered through the registered IMvxMainThreadDispatcher (inline when none).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using MvvmCross.Base;

namespace MvvmCross.Plugin.Messenger
{
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<Guid, Subscription>> _subscriptions = new Dictionary<Type, Dictionary<Guid, Subscription>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
            => SubscribeInternal(deliveryAction, reference, false);

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
            => SubscribeInternal(deliveryAction, reference, true);

        /// <summary>
        /// The tag argument is dropped here, while the plugin keeps tags for its per-tag counts;
        /// this stub also publishes no MvxSubscriberChangeMessage when subscriptions are added or
        /// removed.
        /// </summary>
        private MvxSubscriptionToken SubscribeInternal<TMessage>(Action<TMessage> deliveryAction, MvxReference reference, bool onMainThread)
            where TMessage : MvxMessage
        {
            if (deliveryAction == null)
                throw new ArgumentNullException(nameof(deliveryAction));

            var subscription = new Subscription(Guid.NewGuid(), deliveryAction, reference, onMainThread);
            lock (this)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var messageSubscriptions))
                {
                    messageSubscriptions = new Dictionary<Guid, Subscription>();
                    _subscriptions[typeof(TMessage)] = messageSubscriptions;
                }

                messageSubscriptions[subscription.Id] = subscription;
            }

            return new MvxSubscriptionToken(subscription.Id, () => InternalUnsubscribe(typeof(TMessage), subscription.Id), deliveryAction);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken mvxSubscriptionId)
            where TMessage : MvxMessage
        {
            if (mvxSubscriptionId != null)
                InternalUnsubscribe(typeof(TMessage), mvxSubscriptionId.Id);
        }

        private void InternalUnsubscribe(Type messageType, Guid id)
        {
            lock (this)
            {
                if (_subscriptions.TryGetValue(messageType, out var messageSubscriptions))
                    messageSubscriptions.Remove(id);
            }
        }

        public void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // As in MvvmCross, delivery goes to the subscribers of the compile-time message type.
            if (typeof(TMessage) == typeof(MvxMessage))
            {
                Trace.WriteLine("MvxMessage publishing not allowed - this normally suggests non-specific generic used in calling code");
                return;
            }

            List<Subscription> toNotify;
            lock (this)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var messageSubscriptions))
                    return;

                // Weak subscriptions whose target has gone are dropped here.
                foreach (var dead in messageSubscriptions.Values.Where(s => !s.IsAlive).ToList())
                {
                    messageSubscriptions.Remove(dead.Id);
                }

                toNotify = messageSubscriptions.Values.ToList();
            }

            foreach (var subscription in toNotify)
            {
                subscription.Invoke(message);
            }
        }

        private sealed class Subscription
        {
            private readonly Delegate _strongAction;
            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _method;
            private readonly bool _onMainThread;

            public Subscription(Guid id, Delegate action, MvxReference reference, bool onMainThread)
            {
                Id = id;
                _onMainThread = onMainThread;
                if (reference == MvxReference.Strong || action.Target == null)
                {
                    _strongAction = action;
                }
                else
                {
                    _weakTarget = new WeakReference(action.Target);
                    _method = action.Method;
                }
            }

            public Guid Id { get; }

            public bool IsAlive => _strongAction != null || _weakTarget.IsAlive;

            public void Invoke(object message)
            {
                Action deliver;
                if (_strongAction != null)
                {
                    deliver = () => _strongAction.DynamicInvoke(message);
                }
                else
                {
                    var target = _weakTarget.Target;
                    if (target == null)
                        return;

                    deliver = () => _method.Invoke(target, new[] { message });
                }

                if (_onMainThread && Mvx.IoCProvider.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                    dispatcher.RequestMainThreadAction(() => Run(deliver));
                else
                    Run(deliver);
            }

            private static void Run(Action deliver)
            {
                try
                {
                    deliver();
                }
                catch (TargetInvocationException exception) when (exception.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
        }
    }
}
