// Stand-in for android.support.v7.widget.SwitchCompat (an on/off switch).
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Widget
{
    public class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
