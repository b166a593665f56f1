// Stand-in machinery: a Java.Lang.Object holding an arbitrary .NET object (Tag values, adapter items).
namespace Android.Runtime
{
    public sealed class JavaObjectWrapper : Java.Lang.Object, Java.Lang.IBoxed
    {
        public JavaObjectWrapper(object value) { Value = value; }
        public object Value { get; }
        public override string ToString() => Value?.ToString();
        public override bool Equals(object obj) => obj is JavaObjectWrapper w ? Equals(w.Value, Value) : Equals(obj, Value);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }
}
