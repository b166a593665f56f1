// Stand-in for java.lang.String (a boxed .NET string).
namespace Java.Lang
{
    /// <summary>
    /// Boxes a .NET string; it converts back implicitly, null staying null.
    /// </summary>
    public sealed class String : Object, IBoxed, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value; }
        object IBoxed.Value => value;
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String o && Equals(o.value, value);
        public override int GetHashCode() => value.GetHashCode();
        public int Length() => value.Length;
        public char CharAt(int index) => value[index];
        public static implicit operator string(String s) => s?.value;
    }
}
