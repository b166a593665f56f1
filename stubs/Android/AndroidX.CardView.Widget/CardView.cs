// Stand-in for androidx.cardview.widget.CardView: a frame with card styling (not drawn).
using Android.Content;
using Android.Util;

namespace AndroidX.CardView.Widget
{
    public class CardView : Android.Widget.FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public float Radius { get; set; }
    }
}
