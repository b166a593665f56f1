// Stand-in for java.lang.Math.
namespace Java.Lang
{
    /// <summary>
    /// Java Math calls passed to System.Math; Round(-2.5) gives -2, halves rounding up.
    /// </summary>
    public static class Math
    {
        public static double Floor(double a) => System.Math.Floor(a);
        public static long Round(double a) => (long)System.Math.Floor(a + 0.5);
        public static double Abs(double a) => System.Math.Abs(a);
        public static double Pow(double a, double b) => System.Math.Pow(a, b);
        public static double Sqrt(double a) => System.Math.Sqrt(a);
    }
}
