// Stand-in for MvvmCross.WeakSubscription.MvxWeakEventSubscription<TSource, TEventArgs> (MvvmCross 6.x): subscribes
// to a named event of the source and calls the handler only while the handler's target is alive; Dispose removes it.
using System;
using System.Reflection;

namespace MvvmCross.WeakSubscription
{
    public class MvxWeakEventSubscription<TSource, TEventArgs> : IDisposable
        where TSource : class
    {
        private readonly WeakReference _targetReference;
        private readonly WeakReference _sourceReference;
        private readonly MethodInfo _eventHandlerMethodInfo;
        private readonly EventInfo _sourceEventInfo;
        private readonly Delegate _ourEventHandler;
        private bool _subscribed;

        public MvxWeakEventSubscription(TSource source, string sourceEventName, EventHandler<TEventArgs> targetEventHandler)
            : this(source, FindEvent(source, sourceEventName), targetEventHandler)
        {
        }

        protected MvxWeakEventSubscription(TSource source, EventInfo sourceEventInfo, Delegate targetEventHandler)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (targetEventHandler == null)
                throw new ArgumentNullException(nameof(targetEventHandler));

            _eventHandlerMethodInfo = targetEventHandler.Method;
            _targetReference = new WeakReference(targetEventHandler.Target);
            _sourceReference = new WeakReference(source);
            _sourceEventInfo = sourceEventInfo;

            // The handler of the event's own delegate type forwards (sender, args) to the weakly held target.
            var invoke = typeof(MvxWeakEventSubscription<TSource, TEventArgs>).GetMethod(nameof(OnSourceEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            _ourEventHandler = Delegate.CreateDelegate(sourceEventInfo.EventHandlerType, this, invoke);
            AddEventHandler();
        }

        private static EventInfo FindEvent(TSource source, string sourceEventName)
        {
            var eventInfo = source?.GetType().GetEvent(sourceEventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                            ?? typeof(TSource).GetEvent(sourceEventName);
            if (eventInfo == null)
                throw new ArgumentException($"Event {sourceEventName} not found on {typeof(TSource).Name}");

            return eventInfo;
        }

        private void OnSourceEvent(object sender, TEventArgs e)
        {
            var target = _targetReference.Target;
            if (target != null || _eventHandlerMethodInfo.IsStatic)
            {
                _eventHandlerMethodInfo.Invoke(target, new object[] { sender, e });
                return;
            }

            RemoveEventHandler();
        }

        public void Dispose()
        {
            RemoveEventHandler();
        }

        private void AddEventHandler()
        {
            if (_subscribed)
                return;

            _sourceEventInfo.AddEventHandler(_sourceReference.Target, _ourEventHandler);
            _subscribed = true;
        }

        private void RemoveEventHandler()
        {
            if (!_subscribed)
                return;

            var source = _sourceReference.Target;
            if (source != null)
                _sourceEventInfo.RemoveEventHandler(source, _ourEventHandler);

            _subscribed = false;
        }
    }
}
