// Stand-in for java.lang.Float (a boxed .NET float).
namespace Java.Lang
{
    public sealed class Float : Object, IBoxed
    {
        readonly float value;
        public Float(float value) { this.value = value; }
        object IBoxed.Value => value;
        /// <summary>
        /// Whole numbers print without ".0" here (1 gives "1"), unlike Java's "1.0".
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Float o && Equals(o.value, value);
        public override int GetHashCode() => value.GetHashCode();
        public float FloatValue() => value;
    }
}
