// Stand-in for android.widget.RadioButton (a checkable button in a RadioGroup).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
namespace Android.Widget
{
    public static class RadioButtonExtensions
    {
        public static void SetChecked(this RadioButton b, bool value) => b.Checked = value;
    }
}
