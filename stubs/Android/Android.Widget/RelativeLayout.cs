// Stand-in for android.widget.RelativeLayout (a plain container).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Layout params with the placement rules given (no layout pass here; the rules are kept).</summary>
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public System.Collections.Generic.Dictionary<LayoutRules, int> Rules { get; } = new System.Collections.Generic.Dictionary<LayoutRules, int>();
            public void AddRule(LayoutRules verb) => Rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => Rules[verb] = subject;
        }
    }

    /// <summary>
    /// Matches Android's rule numbering up to CenterVertical; the start/end rules that follow are
    /// absent here.
    /// </summary>
    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
        AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15
    }
}
