// Stand-in for MvvmCross.ViewModels.MvxObservableCollection<T> (MvvmCross 6.x): ObservableCollection with ranges.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MvvmCross.ViewModels
{
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>Adds the items and raises one Reset change.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            // Null items fail here with a NullReferenceException; MvvmCross checks first and
            // throws ArgumentNullException.
            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
