// Stand-in for android.widget.Space (empty space).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class Space : View
    {
        /// <summary>
        /// Android's Space makes itself invisible; this stub does not.
        /// </summary>
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Space(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Space(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
