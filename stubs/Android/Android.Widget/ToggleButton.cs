// Stand-in for android.widget.ToggleButton (an on/off button).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        // the default style's texts; the button shows the one of its state, as on a device
        public string TextOn { get; set; } = "ON";
        public string TextOff { get; set; } = "OFF";
        public override string Text { get => Checked ? TextOn : TextOff; set { } }
        protected ToggleButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
