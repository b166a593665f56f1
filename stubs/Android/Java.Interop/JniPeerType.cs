// Stand-in for Java.Interop.JniType as seen through JniPeerMembers.JniPeerType (the Java class of a binding).
using System;

namespace Java.Interop
{
    public sealed class JniPeerType
    {
        internal JniPeerType(string name) { Name = name; PeerReference = new JniObjectReference(Android.Runtime.JNIEnv.Register(name)); }
        public string Name { get; }
        public JniObjectReference PeerReference { get; }
    }
}
