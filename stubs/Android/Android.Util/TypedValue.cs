// Stand-in for android.util.TypedValue (density 1: dp = px).
namespace Android.Util
{
    public class TypedValue : Java.Lang.Object
    {
        /// <summary>
        /// Pt, In and Mm come back unchanged here; Android scales them by the display's xdpi.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
}
