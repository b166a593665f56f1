// Stand-in for MvvmCross.WeakSubscription.MvxWeakEventSubscription<TSource> (MvvmCross 6.x): the same for events of
// plain EventHandler type.
using System;

namespace MvvmCross.WeakSubscription
{
    public class MvxWeakEventSubscription<TSource> : MvxWeakEventSubscription<TSource, EventArgs>
        where TSource : class
    {
        public MvxWeakEventSubscription(TSource source, string sourceEventName, EventHandler targetEventHandler)
            : base(source, FindPlainEvent(source, sourceEventName), targetEventHandler)
        {
        }

        private static System.Reflection.EventInfo FindPlainEvent(TSource source, string sourceEventName)
        {
            var eventInfo = source?.GetType().GetEvent(sourceEventName) ?? typeof(TSource).GetEvent(sourceEventName);
            if (eventInfo == null)
                throw new ArgumentException($"Event {sourceEventName} not found on {typeof(TSource).Name}");

            return eventInfo;
        }
    }
}
