// Stand-in for android.animation.TimeInterpolator.
namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }
}
