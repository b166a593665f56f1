// Stand-in for the android.animation.ValueAnimator repeat modes.
namespace Android.Animation
{
    public enum ValueAnimatorRepeatMode { Restart = 1, Reverse = 2 }
}
