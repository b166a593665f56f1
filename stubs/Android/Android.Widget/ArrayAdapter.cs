// Stand-in for android.widget.ArrayAdapter (+ Xamarin's ArrayAdapter<T>): rows show item.ToString() in a TextView.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter<T> : BaseAdapter<T>, IFilterable
    {
        readonly List<T> items;
        readonly int resource;
        readonly int textViewResourceId;
        int dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource, 0, objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : this(context, resource, textViewResourceId, objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            Context = context; this.resource = resource; this.textViewResourceId = textViewResourceId;
            items = objects as List<T> ?? objects.ToList();
            dropDownResource = resource;
        }
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { items = new List<T>(); }

        public Context Context { get; }
        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public new T GetItem(int position) => items[position];
        public override long GetItemId(int position) => position;
        public int GetPosition(T item) => items.IndexOf(item);
        public void Add(T item) { items.Add(item); NotifyDataSetChanged(); }
        public void AddAll(ICollection<T> collection) { items.AddRange(collection); NotifyDataSetChanged(); }
        public void Insert(T item, int index) { items.Insert(index, item); NotifyDataSetChanged(); }
        public void Remove(T item) { items.Remove(item); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }
        public void SetDropDownViewResource(int resource) => dropDownResource = resource;
        public Filter Filter => new Filter();

        public override View GetView(int position, View convertView, ViewGroup parent) => Make(position, convertView, parent, resource);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Make(position, convertView, parent, dropDownResource);

        View Make(int position, View convertView, ViewGroup parent, int res)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(res, parent, false);
            var text = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(textViewResourceId);
            if (text == null) throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            var item = items[position];
            text.Text = item is Java.Lang.ICharSequence cs ? cs.ToString() : item?.ToString();
            return view;
        }
    }

    public class ArrayAdapter : ArrayAdapter<Java.Lang.Object>
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects) : base(context, resource, objects) { }
        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects) : base(context, resource, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<Java.Lang.Object> objects) : base(context, resource, textViewResourceId, objects) { }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) =>
            new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId).Select(s => (Java.Lang.Object)new Java.Lang.String(s)).ToList());
    }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    public class Filter : Java.Lang.Object
    {
        public void InvokeFilter(string constraint) { }
    }
}
