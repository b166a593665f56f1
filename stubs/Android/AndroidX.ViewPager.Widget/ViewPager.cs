// Stand-in for androidx.viewpager.widget.ViewPager: the support-library pager stand-in under the AndroidX name (pages
// made, kept within OffscreenPageLimit and destroyed through the adapter as there).
using System;
using Android.Content;
using Android.Util;

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : Android.Support.V4.View.ViewPager
    {
        protected ViewPager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
