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
        readonly System.Collections.Generic.List<View> headers = new System.Collections.Generic.List<View>();
        readonly System.Collections.Generic.List<View> footers = new System.Collections.Generic.List<View>();
        /// <summary>Header views, then the adapter's rows, then footer views.</summary>
        public override System.Collections.Generic.IEnumerable<View> Children => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.Concat(headers, base.Children), footers));
        public bool RemoveFooterView(View v) => footers.Remove(v);
        public bool RemoveHeaderView(View v) => headers.Remove(v);
        /// <summary>No layout here: every row is the same height, so the position is y / row height (-1 off the rows).</summary>
        public int PointToPosition(int x, int y)
        {
            var count = Adapter?.Count ?? 0;
            // Assumes fixed 48-pixel rows from the top, ignoring x, scrolling and headers, whereas
            // Android hit-tests the laid-out children.
            var rowHeight = 48;
            var p = y / rowHeight;
            return y >= 0 && p < count ? p : InvalidPosition;
        }
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int DividerHeight { get; set; }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        public void AddHeaderView(View v) => headers.Add(v);
        public void AddFooterView(View v) => footers.Add(v);
        /// <summary>
        /// data and isSelectable are ignored here, while Android keeps them for the header's row.
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) => headers.Add(v);
        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable) => footers.Add(v);
        public int HeaderViewsCount => headers.Count;
    }
}
