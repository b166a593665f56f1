// Stand-in for android.widget.ListView (rows from the adapter; see AdapterView).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int DividerHeight { get; set; }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        public void AddHeaderView(View v) { }
        public void AddFooterView(View v) { }
        public int HeaderViewsCount => 0;
    }
}
