// Stand-in for android.view.animation.Animation (nothing moves here).
namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public IInterpolator Interpolator { get; set; }
        /// <summary>
        /// Start does nothing and never raises AnimationEnd; only RaiseAnimationEnd does, unlike
        /// Android, which runs the animation.
        /// </summary>
        public void Start() { }

        public event System.EventHandler<AnimationEndEventArgs> AnimationEnd;
        public void RaiseAnimationEnd() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        public class AnimationEndEventArgs : System.EventArgs { public AnimationEndEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }

        public long Duration { get; set; }
        public int ResourceId { get; set; }
        public int RepeatCount { get; set; }
    }
}
