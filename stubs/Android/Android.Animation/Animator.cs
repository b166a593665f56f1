// Stand-in for android.animation.Animator: base of animators; AnimationEnd fires when an animation ends.
using System;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        public long StartDelay { get; set; }
        public abstract void Start();
        public virtual void Cancel() { }
        public virtual void End() { }
        protected void OnStartInternal() => AnimationStart?.Invoke(this, EventArgs.Empty);
        protected void OnEndInternal() => AnimationEnd?.Invoke(this, EventArgs.Empty);
    }
}
