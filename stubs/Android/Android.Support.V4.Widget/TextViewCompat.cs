// Stand-in for android.support.v4.widget.TextViewCompat: the text appearance is recorded on the TextView (no drawing).
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public static class TextViewCompat
    {
        public static void SetTextAppearance(TextView textView, int resId) => textView.TextAppearance = resId;
    }
}
