// Stand-in for Java.Interop.JniPeerMembers (a binding's member table). No Java VM: the Java object's state is
// kept by JniInstanceMethods (setX stores, getX/isX reads back).
using System;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniPeerType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
        }

        public JniPeerType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
    }
}
