// Stand-in for MvvmCross.WeakSubscription.MvxNotifyCollectionChangedEventSubscription (MvvmCross 6.x).
using System;
using System.Collections.Specialized;

namespace MvvmCross.WeakSubscription
{
    public class MvxNotifyCollectionChangedEventSubscription : MvxWeakEventSubscription<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>
    {
        public MvxNotifyCollectionChangedEventSubscription(INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> targetEventHandler)
            : base(source, typeof(INotifyCollectionChanged).GetEvent(nameof(INotifyCollectionChanged.CollectionChanged)), targetEventHandler)
        {
        }
    }
}
