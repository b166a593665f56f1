// Stand-in for android.support.v7.widget.RecyclerView: a list container. Its adapter's rows are all made and bound
// when the adapter is set or says its data changed (no scrolling, no recycling), so every row is a child view
// (all in RecyclerViewBase, shared with the androidx one).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Support.V7.Widget
{
    // Android.Support.V7.View (a namespace) would hide Android.Views.View here
    using View = Android.Views.View;
    public class RecyclerView : RecyclerViewBase<RecyclerView, RecyclerView.Adapter, RecyclerView.ViewHolder, RecyclerView.LayoutManager, RecyclerView.OnScrollListener>
    {
        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract class OnScrollListener : OnScrollListenerBase { }
        public abstract class Adapter : AdapterBase { }

        public abstract class ViewHolder : ViewHolderBase
        {
            [System.Obsolete] public int Position => LayoutPosition;
            protected ViewHolder(View itemView) : base(itemView) { }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }
}
