// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Droid.Views.MvxAdapter: rows from ItemsSource, each a bound template;
// follows INotifyCollectionChanged.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxAdapter : BaseAdapter
    {
        private readonly Context _context;
        private IEnumerable _itemsSource;
        private List<object> _items = new List<object>();

        public MvxAdapter(Context context)
        {
            _context = context;
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += OnCollectionChanged;
                Refresh();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ActivityThread.RunOnUi(Refresh);
        }

        private void Refresh()
        {
            _items = _itemsSource == null ? new List<object>() : _itemsSource.Cast<object>().ToList();
            NotifyDataSetChanged();
        }

        public object GetRawItem(int position)
        {
            return position >= 0 && position < _items.Count ? _items[position] : null;
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return new JavaObjectWrapper(GetRawItem(position));
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = GetRawItem(position);
            var existing = convertView as MvxListItemView;
            // A recycled row is kept only when it already shows this item; otherwise a new row is
            // built. MvvmCross instead rebinds a recycled row of the same template to the new
            // item.
            if (existing != null && existing.BindingContext.DataContext == item)
                return existing;
            return new MvxListItemView(_context, ItemTemplateId, item);
        }
    }
}
