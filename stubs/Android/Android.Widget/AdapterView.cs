// Stand-in for android.widget.AdapterView: rows come from the adapter on demand; ItemClick/ItemSelected events.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        readonly Dictionary<int, View> rows = new Dictionary<int, View>();
        readonly Observer observer;
        IAdapter rawAdapter;
        int selected = InvalidPosition;

        protected AdapterView(Context context) : base(context) { observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new Observer(this); }
        /// <summary>
        /// defStyleAttr is dropped here; Android passes it on to ViewGroup.
        /// </summary>
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { observer = new Observer(this); }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { observer = new Observer(this); }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        /// <summary>
        /// Never raised here, as nothing in this class handles a long press; Android raises it when
        /// a row is held.
        /// </summary>
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        IOnItemClickListener itemClickListener;
        public IOnItemClickListener OnItemClickListener { get => itemClickListener; set => itemClickListener = value; }

        /// <summary>The adapter, whatever its declared type (stand-in helper for the host).</summary>
        public IAdapter RawAdapter
        {
            get => rawAdapter;
            protected set
            {
                rawAdapter?.UnregisterDataSetObserver(observer);
                rawAdapter = value;
                rawAdapter?.RegisterDataSetObserver(observer);
                rows.Clear();
                OnAdapterSet();
            }
        }

        internal virtual void SetEntries(IAdapter adapter) => RawAdapter = adapter;
        protected virtual void OnAdapterSet() { }

        public int Count => rawAdapter?.Count ?? 0;
        /// <summary>
        /// Only stored here; Android shows this view in place of the list while the adapter is
        /// empty.
        /// </summary>
        public View EmptyView { get; set; }
        /// <summary>
        /// Fixed here to the whole range of items; Android reports only the rows on screen.
        /// </summary>
        public int FirstVisiblePosition => 0;
        public int LastVisiblePosition => Count - 1;
        public virtual int SelectedItemPosition => selected;
        public Java.Lang.Object SelectedItem => selected >= 0 && selected < Count ? rawAdapter.GetItem(selected) : null;
        // positions of a list view count its header views first (Android wraps its adapter so)
        int Headers => (this as ListView)?.HeaderViewsCount ?? 0;
        public Java.Lang.Object GetItemAtPosition(int position) => position < Headers ? null : rawAdapter?.GetItem(position - Headers);
        public long GetItemIdAtPosition(int position) => position < Headers ? -1 : rawAdapter?.GetItemId(position - Headers) ?? long.MinValue;
        public int GetPositionForView(View view)
        {
            foreach (var kv in rows) { View v = view; while (v != null) { if (v == kv.Value) return kv.Key; v = v.Parent as View; } }
            return InvalidPosition;
        }

        /// <summary>The row view for a position, made by the adapter (and kept until the data changes).</summary>
        public View RowAt(int position)
        {
            if (rawAdapter == null || position < 0 || position >= rawAdapter.Count) return null;
            rows.TryGetValue(position, out var old);
            var v = rawAdapter.GetView(position, old, this);
            if (v != null && v != old) { v.Parent = this; rows[position] = v; }
            return v;
        }

        public override IEnumerable<View> Children => Enumerable.Range(0, Count).Select(RowAt).Where(v => v != null).ToList();

        public virtual void SetSelection(int position)
        {
            if (position == selected) return;
            selected = position;
            FireSelected();
        }

        protected void FireSelected()
        {
            if (selected >= 0 && selected < Count)
            {
                var v = RowAt(selected);
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, v, selected, rawAdapter.GetItemId(selected)));
            }
            else
            {
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        protected void SetSelectedQuiet(int position) => selected = position;

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (itemClickListener == null && ItemClick == null) return false;
            itemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        /// <summary>What a tap on row <paramref name="position"/> does: the row's own click (or that of the one view a row
        /// wraps), else the list's item click (whose position counts a list view's header rows first, as on Android).</summary>
        public virtual void ClickRow(int position)
        {
            var row = RowAt(position);
            for (var v = row; v != null; v = (v as ViewGroup)?.ChildCount == 1 ? ((ViewGroup)v).GetChildAt(0) : null)
                if (v.PerformClick()) return;
            PerformItemClick(row, position + Headers, rawAdapter.GetItemId(position));
        }

        protected virtual void OnDataChanged() { rows.Clear(); if (selected >= Count) selected = Count > 0 ? Count - 1 : InvalidPosition; }

        sealed class Observer : DataSetObserver
        {
            readonly AdapterView owner;
            public Observer(AdapterView owner) { this.owner = owner; }
            public override void OnChanged() => owner.OnDataChanged();
            public override void OnInvalidated() => owner.OnDataChanged();
        }

        public interface IOnItemClickListener : IJavaObject { void OnItemClick(AdapterView parent, View view, int position, long id); }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual T Adapter { get => RawAdapter as T; set => RawAdapter = value; }
    }
}
