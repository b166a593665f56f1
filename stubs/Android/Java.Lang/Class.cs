// Stand-in for java.lang.Class (wraps the .NET type).
using System;

namespace Java.Lang
{
    public sealed class Class : Object
    {
        public Class(Type type) { Type = type; }
        public Type Type { get; }
        public string Name => Type.FullName;
        public static Class FromType(Type type) => new Class(type);
        /// <summary>The class of that Java name: a loaded .NET type of the same full name (case-insensitive); there are no Java classes.</summary>
        public static Class ForName(string className)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = a.GetType(className, false, true); } catch (System.Exception) { continue; }
                if (t != null) return new Class(t);
            }
            throw new ClassNotFoundException(className);
        }

        public Java.Lang.Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var types = System.Array.ConvertAll(parameterTypes ?? new Class[0], c => c.Type);
            var m = Type.GetMethod(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase, null, types, null);
            return m != null ? new Java.Lang.Reflect.Method(m) : throw new NoSuchMethodException(Name + "." + name);
        }
        public override string ToString() => "class " + Type.FullName;
    }
}
