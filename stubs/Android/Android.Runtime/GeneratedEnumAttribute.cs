// Stand-in for Xamarin's Android.Runtime.GeneratedEnumAttribute (marks enum parameters; no effect here).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}
