// Stand-in for android.widget.LinearLayout (a plain container with an orientation).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        /// <summary>
        /// defStyleRes is ignored here, unlike Android.
        /// </summary>
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        /// <summary>
        /// Defaults to 0 here; Android's default weight sum is -1, meaning the children's weights
        /// are summed.
        /// </summary>
        public float WeightSum { get; set; }
        public GravityFlags Gravity { get; set; }
        public void SetGravity(GravityFlags g) => Gravity = g;

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is ViewGroup.MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }

        /// <summary>Children get this layout's own LayoutParams (as Android's generateLayoutParams does).</summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            if (@params != null && !(@params is LayoutParams)) @params = new LayoutParams(@params);
            base.AddView(child, index, @params);
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }
}
