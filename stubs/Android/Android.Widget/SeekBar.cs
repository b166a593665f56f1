// Stand-in for android.widget.SeekBar: setting Progress raises ProgressChanged.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class SeekBar : ProgressBar
    {
        int progress;
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        IOnSeekBarChangeListener seekBarChangeListener;
        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => seekBarChangeListener = l;
        public interface IOnSeekBarChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }
        public override int Progress
        {
            get => progress;
            set { progress = Math.Max(0, Math.Min(Max, value)); ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, progress, false)); }
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }
}
