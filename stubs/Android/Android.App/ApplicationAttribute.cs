// Stand-in for Xamarin's [Application] attribute (the host creates the marked Application class first).
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed partial class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public bool HardwareAccelerated { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public string Logo { get; set; }
        public string Name { get; set; }
        public string Process { get; set; }
        public string Theme { get; set; }
    }
}
