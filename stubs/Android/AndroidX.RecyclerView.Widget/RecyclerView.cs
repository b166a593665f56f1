// Stand-in for androidx.recyclerview.widget.RecyclerView (same as the support-library one): a list container. Its adapter's rows are all made and bound
// when the adapter is set or says its data changed (no scrolling, no recycling), so every row is a child view.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    // keeps View the Android view inside this namespace
    using View = Android.Views.View;
    public class RecyclerView : ViewGroup
    {
        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
        /// <summary>The first row shown (all rows are laid out; scrolling only records the position).</summary>
        public int ScrolledToPosition { get; private set; }
        public void ScrollToPosition(int position) => ScrolledToPosition = position;
        public void SmoothScrollToPosition(int position) => ScrolledToPosition = position;

        Adapter adapter;
        readonly List<ViewHolder> holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public LayoutManager Layout { get; private set; }
        public bool HasFixedSize { get; private set; }

        public Adapter GetAdapter() => adapter;

        public void SetAdapter(Adapter value)
        {
            if (adapter != null) adapter.Owners.Remove(this);
            adapter = value;
            if (adapter != null) { adapter.Owners.Add(this); adapter.OnAttachedToRecyclerView(this); }
            Rebind();
        }

        public void SetLayoutManager(LayoutManager layout) => Layout = layout;
        public LayoutManager GetLayoutManager() => Layout;
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);
        public void RemoveOnScrollListener(OnScrollListener listener) => scrollListeners.Remove(listener);
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;
        /// <summary>Stand-in: all rows are laid out; a scroll (host command) reports a scroll to the end, then idle.</summary>
        public void ScrollToEndInternal()
        {
            foreach (var l in scrollListeners.ToArray()) { l.OnScrolled(this, 0, 1); l.OnScrollStateChanged(this, ScrollStateIdle); }
        }
        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        }
        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        /// <summary>The holder of the row now at this position (null when there is none).</summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < holders.Count ? holders[position] : null;

        internal void Rebind()
        {
            RemoveAllViews();
            holders.Clear();
            if (adapter == null) return;
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.AdapterPosition = holder.LayoutPosition = i;
                holder.ItemViewType = adapter.GetItemViewType(i);
                adapter.OnBindViewHolder(holder, i);
                holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Owners = new List<RecyclerView>();

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual long GetItemId(int position) => -1;

            public void NotifyDataSetChanged() { foreach (var r in Owners.ToArray()) r.Rebind(); }
            public void NotifyItemChanged(int position) => NotifyDataSetChanged();
            public void NotifyItemInserted(int position) => NotifyDataSetChanged();
            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => NotifyDataSetChanged();
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => NotifyDataSetChanged();
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            public int LayoutPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            public virtual bool CanScrollVertically() => true;
            public int GetDecoratedBottom(View child) => child.Bottom;
        }

        public event EventHandler<InterceptTouchEventEventArgs> InterceptTouchEvent;
        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            var args = new InterceptTouchEventEventArgs(false, e);
            InterceptTouchEvent?.Invoke(this, args);
            return args.Handled;
        }
        public class InterceptTouchEventEventArgs : EventArgs
        {
            public InterceptTouchEventEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }
}
