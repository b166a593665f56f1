// Stand-in for android.widget.AbsoluteLayout: a container whose children are placed by x/y (AbsoluteLayout.LayoutParams).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AbsoluteLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, int x, int y) : base(width, height) { X = x; Y = y; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public int X { get; set; }
            public int Y { get; set; }
        }
    }
}
