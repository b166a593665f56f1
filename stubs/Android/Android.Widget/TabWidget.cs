// Stand-in for android.widget.TabWidget: the row of tab indicators of a TabHost.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Widget
{
    public class TabWidget : LinearLayout
    {
        public TabWidget(Context context) : base(context) { }
        public TabWidget(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable DividerDrawable { get; private set; }
        public void SetDividerDrawable(Drawable drawable) { DividerDrawable = drawable; }
    }
}
