// Stand-in for android.widget.SeekBar: a change of Progress (in code, or a user's SlideTo) is reported to ProgressChanged and the listener.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class SeekBar : ProgressBar
    {
        /// <summary>
        /// Not re-clamped when Max later drops below it, unlike Android, whose setMax lowers the
        /// progress.
        /// </summary>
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
            set => SetProgress(value, false);
        }

        /// <summary>A user's drag of the thumb to this progress.</summary>
        public void SlideTo(int value)
        {
            seekBarChangeListener?.OnStartTrackingTouch(this);
            SetProgress(value, true);
            seekBarChangeListener?.OnStopTrackingTouch(this);
        }

        void SetProgress(int value, bool fromUser)
        {
            // Listeners are told even when the value is unchanged, unlike Android, which reports
            // only a real change.
            progress = Math.Max(0, Math.Min(Max, value));
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, progress, fromUser));
            seekBarChangeListener?.OnProgressChanged(this, progress, fromUser);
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
