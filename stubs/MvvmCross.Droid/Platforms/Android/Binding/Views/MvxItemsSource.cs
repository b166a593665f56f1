// Stand-in machinery: what the ItemsSource setters of the list views and adapters share - the new source is followed
// for collection changes and the old one no longer; false when the source is the same.
using System.Collections;
using System.Collections.Specialized;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    internal static class MvxItemsSource
    {
        internal static bool Set(ref IEnumerable field, IEnumerable value, NotifyCollectionChangedEventHandler onChanged)
        {
            if (ReferenceEquals(field, value))
                return false;
            if (field is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= onChanged;
            field = value;
            if (field is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += onChanged;
            return true;
        }
    }
}
