// Stand-in for android.animation.TypeEvaluator.
namespace Android.Animation
{
    public interface ITypeEvaluator : Android.Runtime.IJavaObject
    {
        Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue);
    }
}
