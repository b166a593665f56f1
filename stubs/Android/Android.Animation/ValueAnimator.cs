// Stand-in for android.animation.ValueAnimator: no frames are drawn - Start runs the animation to its end at once
// (after StartDelay, through the UI queue): update listeners/Update see the end value, then AnimationEnd fires. A
// repeating (Infinite) animation stops after its first pass.
using System;
using System.Collections.Generic;

namespace Android.Animation
{
    public class ValueAnimator : Animator
    {
        public const int Infinite = -1;
        readonly List<IAnimatorUpdateListener> listeners = new List<IAnimatorUpdateListener>();
        float[] floats;
        int[] ints;
        ITypeEvaluator evaluator;

        public ValueAnimator() { }
        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { ints = values };
        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { floats = values };

        public long Duration { get; private set; } = 300;
        public int RepeatCount { get; set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; } = ValueAnimatorRepeatMode.Restart;
        public float AnimatedFraction { get; private set; }
        public Java.Lang.Object AnimatedValue { get; private set; }
        public bool IsRunning { get; private set; }
        public ITimeInterpolator Interpolator { get; private set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        public void SetIntValues(params int[] values) { ints = values; floats = null; }
        public void SetFloatValues(params float[] values) { floats = values; ints = null; }
        public void SetEvaluator(ITypeEvaluator value) => evaluator = value;
        public void SetInterpolator(ITimeInterpolator value) => Interpolator = value;
        public void AddUpdateListener(IAnimatorUpdateListener listener) => listeners.Add(listener);

        public void SetCurrentFraction(float fraction)
        {
            AnimatedFraction = fraction;
            AnimatedValue = ValueAt(fraction);
            foreach (var l in listeners.ToArray()) l.OnAnimationUpdate(this);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        Java.Lang.Object ValueAt(float fraction)
        {
            if (ints != null && ints.Length > 0)
            {
                // Only the first and last values count, so OfInt(0, 50, 100) runs straight from 0
                // to 100, where Android passes through each keyframe. Neither the Interpolator
                // nor, for floats, the evaluator is applied.
                int a = ints.Length > 1 ? ints[0] : 0, b = ints[ints.Length - 1];
                return evaluator != null ? evaluator.Evaluate(fraction, new Java.Lang.Integer(a), new Java.Lang.Integer(b)) : new Java.Lang.Integer((int)(a + fraction * (b - a)));
            }
            if (floats != null && floats.Length > 0)
            {
                float a = floats.Length > 1 ? floats[0] : 0, b = floats[floats.Length - 1];
                return new Java.Lang.Float(a + fraction * (b - a));
            }
            return null;
        }

        public override void Start()
        {
            // IsRunning turns true at once, during StartDelay too, whereas Android's IsRunning
            // waits until the delay has passed.
            IsRunning = true;
            OnStartInternal();
            Android.Runtime.ActivityThread.Post(() =>
            {
                if (!IsRunning) return;
                SetCurrentFraction(1f);
                IsRunning = false;
                OnEndInternal();
            }, StartDelay);
        }

        public override void Cancel() { if (IsRunning) { IsRunning = false; OnEndInternal(); } }
        public override void End() { if (IsRunning) { SetCurrentFraction(1f); IsRunning = false; OnEndInternal(); } }

        public interface IAnimatorUpdateListener : Android.Runtime.IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }
    }
}
