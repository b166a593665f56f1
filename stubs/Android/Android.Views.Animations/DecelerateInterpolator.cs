// Stand-in for android.view.animation.DecelerateInterpolator.
namespace Android.Views.Animations
{
    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public DecelerateInterpolator() { }
        public DecelerateInterpolator(float factor) { Factor = factor; }
        public float Factor { get; } = 1f;
        public float GetInterpolation(float input) => Factor == 1f ? 1f - (1f - input) * (1f - input) : (float)(1.0 - System.Math.Pow(1.0 - input, 2 * Factor));
    }
}
