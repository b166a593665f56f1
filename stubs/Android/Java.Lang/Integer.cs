// Stand-in for java.lang.Integer (a boxed .NET int).
namespace Java.Lang
{
    /// <summary>
    /// Boxes an int; equality, hash and invariant-culture text follow the held value.
    /// </summary>
    public sealed class Integer : Object, IBoxed
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        object IBoxed.Value => value;
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Integer o && Equals(o.value, value);
        public override int GetHashCode() => value.GetHashCode();
        public int IntValue() => value;
        public static Integer ValueOf(int i) => new Integer(i);
        public static string ToHexString(int i) => i.ToString("x");
    }
}
