// Stand-in for android.view.animation.AccelerateDecelerateInterpolator.
namespace Android.Views.Animations
{
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => (float)(System.Math.Cos((input + 1) * System.Math.PI) / 2.0) + 0.5f;
    }
}
