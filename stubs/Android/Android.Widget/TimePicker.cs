// Stand-in for android.widget.TimePicker: holds hour and minute; TimeChanged fires when either changes.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class TimePicker : FrameLayout
    {
        /// <summary>
        /// Both start at 0, unlike Android's TimePicker, which starts at the current time.
        /// </summary>
        int hour, minute;

        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TimePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public int Hour { get => hour; set { if (hour == value) return; hour = value; TimeChanged?.Invoke(this, new TimeChangedEventArgs(this, hour, minute)); } }
        public int Minute { get => minute; set { if (minute == value) return; minute = value; TimeChanged?.Invoke(this, new TimeChangedEventArgs(this, hour, minute)); } }

        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
            public TimePicker View { get; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}
