// Stand-in for android.widget.GridLayout (a plain container).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected GridLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
