// Stand-in for Xamarin's Android.Runtime.RegisterAttribute (Java name of a managed type/member; no effect here).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        /// <summary>
        /// Xamarin skips generating the type's Java callable wrapper when this is set; here no
        /// wrapper exists either way.
        /// </summary>
        public bool DoNotGenerateAcw { get; set; }
    }
}
