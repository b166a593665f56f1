// Stand-in for android.support.v7.widget.GridLayoutManager (rows in a grid of SpanCount columns).
using Android.Content;

namespace Android.Support.V7.Widget
{
    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
    }
}
