// Stand-in for android.widget.HorizontalScrollView (a plain container).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>Animated: ends (posted) at the position + (dx, dy) of the call, whatever ScrollX is set to meanwhile.</summary>
        public void SmoothScrollBy(int dx, int dy) { int x = ScrollX + dx, y = ScrollY + dy; Post(() => ScrollTo(x, y)); }
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
