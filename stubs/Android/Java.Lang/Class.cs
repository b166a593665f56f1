// Stand-in for java.lang.Class (wraps the .NET type).
using System;

namespace Java.Lang
{
    public sealed class Class : Object
    {
        public Class(Type type) { Type = type; }
        public Type Type { get; }
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;
        public string CanonicalName => Type.FullName;
        public static Class FromType(Type type) => new Class(type);
        public override string ToString() => "class " + Type.FullName;
    }
}
