using System;

namespace Express.CustomAttributes
{
    /// <summary>
    /// Display name of a screen, used for analytics.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ScreenNameAttribute : Attribute
    {
        public ScreenNameAttribute(string name = null, string viewModelName = null)
        {
            ScreenName = name ?? viewModelName;
        }

        public string ScreenName { get; }
    }
}
