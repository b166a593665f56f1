/*
 * Attribute for classes that stores property names passed as params strings; calling it with no
 * names leaves an empty array.
 */
using System;

namespace Express.MobileApi.Dto.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LoggerProtectedValuesAttribute : Attribute
    {
        public string[] ProtectedProperties { get; }

        public LoggerProtectedValuesAttribute(params string[] protectedProperties)
        {
            ProtectedProperties = protectedProperties;
        }
    }
}
