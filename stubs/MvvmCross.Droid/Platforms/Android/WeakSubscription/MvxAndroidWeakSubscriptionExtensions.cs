// Stand-in for MvvmCross.Platforms.Android.WeakSubscription.MvxAndroidWeakSubscriptionExtensions (MvvmCross 6.x): weak
// subscriptions to Android view events by name.
using System;
using MvvmCross.WeakSubscription;

namespace MvvmCross.Platforms.Android.WeakSubscription
{
    public static class MvxAndroidWeakSubscriptionExtensions
    {
        public static MvxWeakEventSubscription<TSource> WeakSubscribe<TSource>(this TSource source, string eventName, EventHandler eventHandler)
            where TSource : global::Android.Views.View
        {
            return new MvxWeakEventSubscription<TSource>(source, eventName, eventHandler);
        }

        public static MvxWeakEventSubscription<TSource, TEventArgs> WeakSubscribe<TSource, TEventArgs>(this TSource source, string eventName, EventHandler<TEventArgs> eventHandler)
            where TSource : global::Android.Views.View
        {
            return new MvxWeakEventSubscription<TSource, TEventArgs>(source, eventName, eventHandler);
        }
    }
}
