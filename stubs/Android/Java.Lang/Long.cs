// Stand-in for java.lang.Long (a boxed .NET long).
namespace Java.Lang
{
    /// <summary>
    /// Boxes a long; equality, hash and invariant text follow its value.
    /// </summary>
    public sealed class Long : Object, IBoxed
    {
        readonly long value;
        public Long(long value) { this.value = value; }
        object IBoxed.Value => value;
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Long o && Equals(o.value, value);
        public override int GetHashCode() => value.GetHashCode();
        public static Long ValueOf(long l) => new Long(l);
    }
}
