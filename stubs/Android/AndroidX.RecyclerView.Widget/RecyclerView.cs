// Stand-in for androidx.recyclerview.widget.RecyclerView (same as the support-library one): a list container. Its adapter's rows are all made and bound
// when the adapter is set or says its data changed (no scrolling, no recycling), so every row is a child view
// (all in RecyclerViewBase, shared with the support-library one).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    // keeps View the Android view inside this namespace
    using View = Android.Views.View;
    public class RecyclerView : RecyclerViewBase<RecyclerView, RecyclerView.Adapter, RecyclerView.ViewHolder, RecyclerView.LayoutManager, RecyclerView.OnScrollListener>
    {
        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
        /// <summary>The first row shown (all rows are laid out; scrolling only records the position).</summary>
        public int ScrolledToPosition { get; private set; }
        public void ScrollToPosition(int position) => ScrolledToPosition = position;
        public void SmoothScrollToPosition(int position) => ScrolledToPosition = position;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract class OnScrollListener : OnScrollListenerBase { }
        public abstract class Adapter : AdapterBase { }

        public abstract class ViewHolder : ViewHolderBase
        {
            protected ViewHolder(View itemView) : base(itemView) { }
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
