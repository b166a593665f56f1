// Stand-in for android.animation.IntEvaluator: start + fraction * (end - start), as an int.
namespace Android.Animation
{
    public class IntEvaluator : Java.Lang.Object, ITypeEvaluator
    {
        public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
        {
            // Android casts to Integer and would throw; here Float values are rounded and any
            // other value gives 0.
            int a = System.Convert.ToInt32(Value(startValue)), b = System.Convert.ToInt32(Value(endValue));
            return new Java.Lang.Integer((int)(a + fraction * (b - a)));
        }
        internal static object Value(Java.Lang.Object o) => o is Java.Lang.Integer i ? i.IntValue() : o is Java.Lang.Float fl ? (object)fl.FloatValue() : 0;
    }
}
