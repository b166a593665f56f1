// Stand-in for java.lang.Boolean (a boxed .NET bool).
namespace Java.Lang
{
    public sealed class Boolean : Object, IBoxed
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        object IBoxed.Value => value;
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean o && Equals(o.value, value);
        public override int GetHashCode() => value.GetHashCode();
        public bool BooleanValue() => value;
        /// <summary>
        /// Always a new object; Java returns the shared TRUE or FALSE.
        /// </summary>
        public static Boolean ValueOf(bool b) => new Boolean(b);
    }
}
