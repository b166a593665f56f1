using System;
using System.Reflection;

namespace Express.CustomAttributes
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The attribute of the given type declared on the type, or null.
        /// </summary>
        public static T GetAttribute<T>(this Type type) where T : Attribute
            => type.GetTypeInfo().GetCustomAttribute<T>();
    }
}
