// Stand-in for android.widget.Switch (an on/off switch).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
