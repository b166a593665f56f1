// Stand-in for Xamarin's Android.Runtime.PreserveAttribute (linker hint; no effect here).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
