// Stand-in for android.widget.NumberPicker: a value between MinValue and MaxValue (shown with DisplayedValues if set); a user's
// SpinTo reports a change to ValueChanged.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public NumberPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
        protected NumberPicker(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public NumberPicker(Context context) : base(context) { }
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        int value;
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool WrapSelectorWheel { get; set; } = true;
        public string[] GetDisplayedValues() => displayed;
        string[] displayed;
        public void SetDisplayedValues(string[] values) { displayed = values; }
        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public int Value
        {
            get => value;
            set
            {
                // as on Android, setting the value from code does not notify the listener (a user's pick does)
                this.value = Math.Max(MinValue, Math.Min(MaxValue, value));
            }
        }

        /// <summary>A user's spin of the wheel to this value.</summary>
        public void SpinTo(int newValue)
        {
            int old = value;
            Value = newValue;
            if (value != old) ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, value));
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal) { Picker = picker; OldVal = oldVal; NewVal = newVal; }
            public NumberPicker Picker { get; }
            public int OldVal { get; }
            public int NewVal { get; }
        }
    }
}
