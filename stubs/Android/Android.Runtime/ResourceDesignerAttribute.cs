// Stand-in for Xamarin's [assembly: ResourceDesigner] attribute (names the app's Resource class; no effect here).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}
