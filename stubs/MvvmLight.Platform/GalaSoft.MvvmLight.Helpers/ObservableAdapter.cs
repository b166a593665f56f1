// Stand-in for GalaSoft.MvvmLight.Helpers.ObservableAdapter<T> (MvvmLight Android helpers): a list
// adapter over a list that refreshes its view when an observable collection changes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Views;
using Android.Widget;

namespace GalaSoft.MvvmLight.Helpers
{
    public class ObservableAdapter<T> : BaseAdapter<T>
    {
        private IList<T> dataSource;

        public IList<T> DataSource
        {
            get
            {
                return dataSource;
            }

            set
            {
                if (dataSource is INotifyCollectionChanged oldList)
                {
                    oldList.CollectionChanged -= OnCollectionChanged;
                }

                dataSource = value;

                if (dataSource is INotifyCollectionChanged newList)
                {
                    newList.CollectionChanged += OnCollectionChanged;
                }

                NotifyDataSetChanged();
            }
        }

        public Func<int, T, View, View> GetTemplateDelegate { get; set; }

        public override int Count
        {
            get { return dataSource == null ? 0 : dataSource.Count; }
        }

        public override T this[int position]
        {
            get { return dataSource[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetTemplateDelegate == null ? convertView : GetTemplateDelegate(position, dataSource[position], convertView);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }
    }
}
