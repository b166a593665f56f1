// Stand-in for androidx.coordinatorlayout.widget.CoordinatorLayout: a frame whose children may carry behaviours.
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : Android.Widget.FrameLayout
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
        }
        /// <summary>Children get this layout's own LayoutParams (as Android's generateLayoutParams does).</summary>
        public override void AddView(Android.Views.View child, int index, ViewGroup.LayoutParams @params)
        {
            var own = @params as LayoutParams ?? new LayoutParams(@params ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            child.LayoutParameters = own;
            base.AddView(child, index, own);
        }

        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
