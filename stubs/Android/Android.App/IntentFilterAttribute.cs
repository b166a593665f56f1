// Stand-in for Xamarin's [IntentFilter] attribute (manifest entry; no effect here).
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string DataPathPrefix { get; set; }
        public string DataScheme { get; set; }
        public string[] DataSchemes { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public int Priority { get; set; }
    }
}
