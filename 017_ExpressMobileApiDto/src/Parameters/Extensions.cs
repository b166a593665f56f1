/*
 * Builds the query string that request parameter classes append to their endpoint address.
 * QueryString reflects over the object's properties and drops any marked [JsonIgnore]. It also
 * drops any that still hold their type's default, which GetDefault finds by invoking
 * GetDefaultGeneric for that type. SerializeToString turns each remaining value into text, which
 * is then URI-escaped.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;

namespace Express.MobileApi.Dto.Parameters
{
    internal static class Extensions
    {
        public static string QueryString(this IEndpointDefinition dto)
        {
            // Endpoint calls QueryString itself, so its [JsonIgnore] tag also keeps this query
            // from reading it again. Default values are skipped: Force=false, an int of 0 and a
            // null string never appear. Force=true with Text "a b" gives
            // parameters.Force=True&parameters.Text=a%20b, with the pairs in the order reflection
            // returns them.
            var queryparams = from p in dto.GetType().GetRuntimeProperties()
                              where p.CustomAttributes.All(f=>f.AttributeType != typeof(JsonIgnoreAttribute)) 
                              let defaultValue = GetDefault(p.PropertyType)
                              let value = p.GetValue(dto)
                              where !Equals(value, defaultValue)
                              select $"parameters.{p.Name}=" + Uri.EscapeDataString(SerializeToString(value));

            var query = string.Join("&", queryparams);

            // With no surviving property the result is an empty string, not a bare "?".
            return string.IsNullOrEmpty(query) ? "" : "?" + query;
        }

        private static object GetDefault(Type t)
        {
            // The lookup is by name and only finds public methods. Renaming GetDefaultGeneric or
            // making it non-public makes genericMethod null, and the next line then throws.
            var genericMethod = typeof(Extensions).GetRuntimeMethod("GetDefaultGeneric", new Type[] { });
            var methodForType = genericMethod.MakeGenericMethod(t);
            return methodForType.Invoke(null, null);
        }

        /// <summary>
        /// Gives null for reference and Nullable types and the zeroed value for structs; Equals in
        /// QueryString compares against this.
        /// </summary>
        public static T GetDefaultGeneric<T>() { return default; }

        private static string SerializeToString(object value)
        {
            if (value is DateTime)
            {
                // A set DateTime? arrives boxed as a plain DateTime, so it takes this path too. It
                // gives the sortable yyyy-MM-ddTHH:mm:ss form with no offset.
                return ((DateTime)value).ToString("s");
            }
            return value.ToString();
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class JsonSecuredAttribute : Attribute
    {
    }
}
