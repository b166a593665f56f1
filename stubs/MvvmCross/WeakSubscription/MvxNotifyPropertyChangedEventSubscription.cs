// Stand-in for MvvmCross.WeakSubscription.MvxNotifyPropertyChangedEventSubscription (MvvmCross 6.x).
using System;
using System.ComponentModel;

namespace MvvmCross.WeakSubscription
{
    public class MvxNotifyPropertyChangedEventSubscription : MvxWeakEventSubscription<INotifyPropertyChanged, PropertyChangedEventArgs>
    {
        public MvxNotifyPropertyChangedEventSubscription(INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> targetEventHandler)
            : base(source, typeof(INotifyPropertyChanged).GetEvent(nameof(INotifyPropertyChanged.PropertyChanged)), targetEventHandler)
        {
        }
    }
}
