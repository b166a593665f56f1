using System.Reflection;
using Express.Models.Office;

namespace Express.Extensions
{
    public static class OfficePlaceholderExtensions
    {
        /// <summary>
        /// Replaces each {{PropertyName}} in the text by that text property of the office, e.g.
        /// {{OfficePhone}}; placeholders of unset properties become empty.
        /// </summary>
        public static string ReplacePlaceholders(this string text, Office office)
        {
            if (text == null || office == null)
            {
                return text;
            }

            foreach (var property in typeof(Office).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType == typeof(string))
                {
                    text = text.Replace("{{" + property.Name + "}}", (string)property.GetValue(office) ?? string.Empty);
                }
            }

            return text;
        }
    }
}
