// Stand-in for MvvmCross.Platforms.Android.Binding.Views.MvxTimePicker (MvvmCross 6.x): a TimePicker whose Value
// (TimeSpan) is bound two-way (ValueChanged fires when the hour or minute changes).
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxTimePicker : TimePicker
    {
        public MvxTimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TimeChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public TimeSpan Value
        {
            get => new TimeSpan(Hour, Minute, 0);
            set
            {
                Hour = value.Hours;
                Minute = value.Minutes;
            }
        }

        public event EventHandler ValueChanged;
    }
}
