// Stand-in for androidx.coordinatorlayout.widget.CoordinatorLayout: a frame whose children may carry behaviours.
using Android.Content;
using Android.Util;

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : Android.Widget.FrameLayout
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
