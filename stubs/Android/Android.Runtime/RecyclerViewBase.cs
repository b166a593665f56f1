// Stand-in machinery: the RecyclerView of android.support.v7.widget and androidx.recyclerview.widget (both derive from
// this): a list container. Its adapter's rows are all made and bound when the adapter is set or says its data changed
// (no scrolling, no recycling), so every row is a child view.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Runtime
{
    public abstract class RecyclerViewBase<TRecycler, TAdapter, TViewHolder, TLayoutManager, TScrollListener> : ViewGroup
        where TRecycler : RecyclerViewBase<TRecycler, TAdapter, TViewHolder, TLayoutManager, TScrollListener>
        where TAdapter : RecyclerViewBase<TRecycler, TAdapter, TViewHolder, TLayoutManager, TScrollListener>.AdapterBase
        where TViewHolder : RecyclerViewBase<TRecycler, TAdapter, TViewHolder, TLayoutManager, TScrollListener>.ViewHolderBase
        where TLayoutManager : Java.Lang.Object
        where TScrollListener : RecyclerViewBase<TRecycler, TAdapter, TViewHolder, TLayoutManager, TScrollListener>.OnScrollListenerBase
    {
        TAdapter adapter;
        readonly List<TViewHolder> holders = new List<TViewHolder>();

        private protected RecyclerViewBase(Context context) : base(context) { }
        private protected RecyclerViewBase(Context context, IAttributeSet attrs) : base(context, attrs) { }
        private protected RecyclerViewBase(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        private protected RecyclerViewBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public TLayoutManager Layout { get; private set; }

        public TAdapter GetAdapter() => adapter;

        public void SetAdapter(TAdapter value)
        {
            if (adapter != null) adapter.Owners.Remove((TRecycler)this);
            adapter = value;
            if (adapter != null) { adapter.Owners.Add((TRecycler)this); adapter.OnAttachedToRecyclerView((TRecycler)this); }
            Rebind();
        }

        public void SetLayoutManager(TLayoutManager layout) => Layout = layout;
        public TLayoutManager GetLayoutManager() => Layout;
        readonly List<TScrollListener> scrollListeners = new List<TScrollListener>();
        /// <summary>
        /// Listeners are only stored here and never called, while Android's RecyclerView calls them
        /// as it scrolls.
        /// </summary>
        public void AddOnScrollListener(TScrollListener listener) => scrollListeners.Add(listener);
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public abstract class OnScrollListenerBase : Java.Lang.Object
        {
            private protected OnScrollListenerBase() { }
            public virtual void OnScrollStateChanged(TRecycler recyclerView, int newState) { }
            public virtual void OnScrolled(TRecycler recyclerView, int dx, int dy) { }
        }

        /// <summary>The holder of the row now at this position (null when there is none).</summary>
        public TViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < holders.Count ? holders[position] : null;

        internal void Rebind()
        {
            RemoveAllViews();
            holders.Clear();
            if (adapter == null) return;
            // Every row gets a new holder and is bound, not just the visible ones, and no holder
            // is reused. Android's RecyclerView creates and binds only the rows it lays out.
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

        public abstract class AdapterBase : Java.Lang.Object
        {
            internal readonly List<TRecycler> Owners = new List<TRecycler>();
            private protected AdapterBase() { }

            public abstract int ItemCount { get; }
            public abstract TViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(TViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual void OnAttachedToRecyclerView(TRecycler recyclerView) { }
            public virtual long GetItemId(int position) => -1;

            public void NotifyDataSetChanged() { foreach (var r in Owners.ToArray()) r.Rebind(); }
            /// <summary>
            /// The whole list is rebuilt here, while Android updates only the inserted or removed
            /// row.
            /// </summary>
            public void NotifyItemInserted(int position) => NotifyDataSetChanged();
            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
        }

        public abstract class ViewHolderBase : Java.Lang.Object
        {
            private protected ViewHolderBase(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            public int LayoutPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }
    }
}
