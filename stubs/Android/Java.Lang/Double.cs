// Stand-in for java.lang.Double (a boxed .NET double).
namespace Java.Lang
{
    public sealed class Double : Object, IBoxed
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        object IBoxed.Value => value;
        /// <summary>
        /// Whole numbers print without ".0" here (1 gives "1"), unlike Java's "1.0".
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Double o && Equals(o.value, value);
        public override int GetHashCode() => value.GetHashCode();
        public static Double ValueOf(double d) => new Double(d);
    }
}
