// Stand-in for android.widget.AutoCompleteTextView (typed text with suggestions).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The suggestions; Threshold is how many typed characters show them.</summary>
        public IListAdapter Adapter { get; set; }
        public int Threshold { get; set; } = 2;
    }
}
