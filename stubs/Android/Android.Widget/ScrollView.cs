// Stand-in for android.widget.ScrollView (a plain container).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ScrollView : FrameLayout
    {
        /// <summary>
        /// Scrolls to int.MaxValue, not the child's bottom as Android does; focus stays.
        /// </summary>
        public bool FullScroll(Android.Views.FocusSearchDirection direction) { ScrollTo(0, direction == Android.Views.FocusSearchDirection.Down ? int.MaxValue : 0); return true; }
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
