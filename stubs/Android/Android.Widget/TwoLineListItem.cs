// Stand-in for android.widget.TwoLineListItem (two text lines).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class TwoLineListItem : RelativeLayout
    {
        public TwoLineListItem(Context context) : base(context) { }
        public TwoLineListItem(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TwoLineListItem(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public TextView Text1 => FindViewById<TextView>(Android.Resource.Id.Text1);
        public TextView Text2 => FindViewById<TextView>(Android.Resource.Id.Text2);
    }
}
