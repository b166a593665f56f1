// Stand-in for Xamarin's Android.Widget.ArrayAdapter<T> (typed items over the ArrayAdapter stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource, 0, (IList)new List<T>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId, (IList)new List<T>()) { }
        /// <summary>
        /// The array is copied into a growable list, so Add and Insert work here; Android wraps the
        /// array in a fixed-size list, on which they throw.
        /// </summary>
        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, (IList)objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, objects as IList ?? objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : base(context, resource, textViewResourceId, (IList)objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects as IList ?? objects.ToList()) { }
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public T this[int position] => (T)items[position];
        public new T GetItem(int position) => (T)items[position];
        public int GetPosition(T item) => IndexOfValue(item);
        public void Add(T item) { items.Add(item); NotifyDataSetChanged(); }
        public void Insert(T item, int index) { items.Insert(index, item); NotifyDataSetChanged(); }
        public void Remove(T item) { items.Remove(item); NotifyDataSetChanged(); }
    }
}
