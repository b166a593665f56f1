// Stand-in for android.widget.ArrayAdapter: rows show item.ToString() in a TextView (the layout's root or the given id).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        protected readonly IList items;
        readonly int resource;
        readonly int textViewResourceId;
        int dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, (IList)new List<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, (IList)new List<object>()) { }
        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects) : this(context, resource, 0, (IList)objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects) : this(context, resource, 0, (IList)objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<Java.Lang.Object> objects) : this(context, resource, textViewResourceId, (IList)objects.ToList()) { }
        protected ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            Context = context; this.resource = resource; this.textViewResourceId = textViewResourceId;
            items = objects;
            dropDownResource = resource;
        }
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { items = new List<object>(); }

        public Context Context { get; }
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromObject(items[position]);
        public override long GetItemId(int position) => position;
        public int GetPosition(Java.Lang.Object item) => IndexOfValue(item is Java.Lang.IBoxed b ? b.Value : item);
        protected int IndexOfValue(object value) { for (int i = 0; i < items.Count; i++) if (Equals(items[i], value) || Equals(Java.Lang.Object.FromObject(items[i]), value)) return i; return -1; }
        public void Add(Java.Lang.Object item) { items.Add(item); NotifyDataSetChanged(); }
        public void Remove(Java.Lang.Object item) { var i = GetPosition(item); if (i >= 0) items.RemoveAt(i); NotifyDataSetChanged(); }
        public void Insert(Java.Lang.Object item, int index) { items.Insert(index, item); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }
        public void SetDropDownViewResource(int resource) => dropDownResource = resource;
        /// <summary>
        /// A new Filter each call here; Android returns the adapter's own filter, which narrows the
        /// items to those whose text starts with the typed prefix.
        /// </summary>
        public Filter Filter => new Filter();

        public override View GetView(int position, View convertView, ViewGroup parent) => Make(position, convertView, parent, resource);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Make(position, convertView, parent, dropDownResource);

        View Make(int position, View convertView, ViewGroup parent, int res)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(res, parent, false);
            var text = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(textViewResourceId);
            if (text == null) throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = items[position]?.ToString();
            return view;
        }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) =>
            new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId).Select(s => (Java.Lang.Object)new Java.Lang.String(s)).ToList());
    }
}
