/*
 * Extension method that returns an object whose JsonSecured string properties are replaced with
 * asterisks.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Support.Impl
{
    public static class MaskObject
    {
        public static object MaskObjectProperties(this object obj)
        {
            var propertiesToMask = obj.GetType().GetProperties().Where(p => p.GetCustomAttributes(typeof(JsonSecuredAttribute), true).Any());
            // When no property is marked, the same instance is returned. Otherwise the masking is
            // done on a JSON round-trip copy, so the caller's object keeps its real values.
            if (propertiesToMask.Any())
            {
                obj = Clone(obj);
                foreach(var propertyToMask in propertiesToMask)
                {
                    var propertyValue = propertyToMask.GetValue(obj);
                    if (propertyValue is string)
                    {
                        // "." matches every character except a newline, so "ab\ncd" becomes
                        // "**\n**" and the length is kept. Non-string values, including null, are
                        // left unchanged.
                        propertyToMask.SetValue(obj, new Regex(".").Replace((string)propertyValue, "*"));
                    }
                }
            }
            return obj;
        }

        private static object Clone(object source)
        {
            // The copy holds only what Json.NET writes and reads back with default settings.
            var serializedSource = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject(serializedSource, source.GetType());
        }
    }
}
